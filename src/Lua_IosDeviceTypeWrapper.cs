/*
 * Makes IosDeviceTypeWrapper available to Lua through SLua: reg creates its type table, registers
 * its single static query and binds constructor. Each callback pushes true as a success flag
 * before its result, or hands exceptions to error.
 */
using System;
using SLua;
using LuaInterface;
public class Lua_IosDeviceTypeWrapper : LuaObject
{
	public 	Lua_IosDeviceTypeWrapper ()
	{}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(IntPtr l)
	{
		try {
			IosDeviceTypeWrapper obj;
			obj=new IosDeviceTypeWrapper();
			pushValue(l,true);
			pushValue(l,obj);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int L2N_IsIphoneX_s(IntPtr l)
	{
		try {
			var ret=IosDeviceTypeWrapper.L2N_IsIphoneX();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(IntPtr l)
	{
		getTypeTable(l,"IosDeviceTypeWrapper");
		addMember(l,L2N_IsIphoneX_s);
		createTypeMetatable(l,constructor, typeof(IosDeviceTypeWrapper));
	}
}
