/*
 * Module whose install preparation only calls the base implementation and whose Init does nothing.
 */
using UnityEngine;
using LuaInterface;

namespace Framework
{
public class ShareSdkModule : Module
{

    public override void PrepareInstall()
    {
        base.PrepareInstall();
    }

    public void Init()
    {
    }

	
}
}
