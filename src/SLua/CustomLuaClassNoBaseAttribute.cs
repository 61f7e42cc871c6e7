/*
 * Parameterless marker attribute, allowed only on classes and structs, carrying no data.
 */
using System;
namespace SLua {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class CustomLuaClassNoBaseAttribute : System.Attribute {
        public CustomLuaClassNoBaseAttribute() {
        }
    }
}
