/// <summary>
/// Exposes UnityEngine.LogType to Lua by storing each enum member's integer value under its name in
/// a Lua table.
/// </summary>
public class Lua_UnityEngine_LogType : SLua.LuaObject {
	public Lua_UnityEngine_LogType():base() {}
	static public void reg(System.IntPtr l) {
		SLua.LuaObject.getEnumTable(l, "UnityEngine.LogType");
		SLua.LuaObject.addMember(l, (int)UnityEngine.LogType.Error,"Error");
		SLua.LuaObject.addMember(l, (int)UnityEngine.LogType.Assert,"Assert");
		SLua.LuaObject.addMember(l, (int)UnityEngine.LogType.Warning,"Warning");
		SLua.LuaObject.addMember(l, (int)UnityEngine.LogType.Log,"Log");
		SLua.LuaObject.addMember(l, (int)UnityEngine.LogType.Exception,"Exception");
		// Removes the table that getEnumTable left on the stack, so reg ends with the stack
		// balanced.
		LuaInterface.LuaDLL.lua_pop(l, 1);
	}
}
