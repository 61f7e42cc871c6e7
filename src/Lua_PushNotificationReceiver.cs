/*
 * Exposes PushNotificationReceiver's static SetOnGetDeviceToken to Lua through SLua. reg builds
 * the type table, and the single wrapper passes a Lua function from the stack to the C# method.
 */
using System;
public class Lua_PushNotificationReceiver : SLua.LuaObject{
	private static LuaInterface.LuaCSFunction _SetOnGetDeviceToken_s=null;
	public Lua_PushNotificationReceiver()
	{}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SetOnGetDeviceToken_s(System.IntPtr l) {
		try {
				SLua.LuaFunction ins;
			// The function is read from index 1 because no self is on the stack.
			SLua.LuaObject.checkType(l,1,out ins);
			PushNotificationReceiver.SetOnGetDeviceToken(ins);
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	public static void reg(IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"PushNotificationReceiver");
		SLua.LuaObject.addMember(l,SetOnGetDeviceToken_s);
		// No constructor is passed, and MonoBehaviour is given as the base type.
		SLua.LuaObject.createTypeMetatable(l,null, typeof(PushNotificationReceiver),typeof(UnityEngine.MonoBehaviour));
	}
}
