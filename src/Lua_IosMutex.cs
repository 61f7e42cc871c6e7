/*
 * Binds IosMutex to Lua through SLua so scripts can start and stop listening for mute changes and
 * read IsMute. Each callback pushes true as a success flag before any result and routes exceptions
 * to error.
 */
using System;
using SLua;
using LuaInterface;
public class Lua_IosMutex : LuaObject
{
	public 	Lua_IosMutex ()
	{}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(IntPtr l)
	{
		try {
			IosMutex obj;
			obj=new IosMutex();
			pushValue(l,true);
			pushValue(l,obj);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int StartListeningForMuteChange_s(IntPtr l)
	{
		try {
			IosMutex.StartListeningForMuteChange();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int StopListeningForMuteChange_s(IntPtr l)
	{
		try {
			IosMutex.StopListeningForMuteChange();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int get_IsMute(IntPtr l)
	{
		try {
			pushValue(l,true);
			pushValue(l,IosMutex.IsMute);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(IntPtr l)
	{
		getTypeTable(l,"IosMutex");
		addMember(l,StartListeningForMuteChange_s);
		addMember(l,StopListeningForMuteChange_s);
		// IsMute is registered with get_IsMute as its getter and null as its setter, so Lua can
		// read it but not assign it. The false argument registers it at type level, matching the
		// static read in get_IsMute.
		addMember(l,"IsMute",get_IsMute,null,false);
		createTypeMetatable(l,constructor, typeof(IosMutex));
	}
}
