/*
 * Binds the generic SingletonMonoBehaviour<EffectMgr> to Lua, exposing an instance Init, a static
 * HasInstance check and an Instance property. reg registers the type under a long generic-name
 * string and gives UnityEngine.MonoBehaviour as its base type.
 */
using System;
public class Lua_SingletonMonoBehaviour_1_EffectMgr : SLua.LuaObject{
	private static LuaInterface.LuaCSFunction _Init=null;
	private static LuaInterface.LuaCSFunction _HasInstance_s=null;
	private static LuaInterface.LuaCSFunction _get_Instance=null;
	public Lua_SingletonMonoBehaviour_1_EffectMgr()
	{}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int Init(System.IntPtr l) {
		try {
				// Init is an instance method, so the value at index 1 must cast to
				// SingletonMonoBehaviour<EffectMgr>. If the cast throws, the exception lands in
				// the catch.
				SingletonMonoBehaviour<EffectMgr> self=(SingletonMonoBehaviour<EffectMgr>)checkSelf(l);
			self.Init();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int HasInstance_s(System.IntPtr l) {
		try {
				System.Boolean o;
				// Takes no arguments and returns the success flag followed by the boolean.
				o=SingletonMonoBehaviour<EffectMgr>.HasInstance();
			pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int get_Instance(System.IntPtr l) {
		try {
			// The Instance getter is read directly, with no HasInstance check in front of it.
			pushValue(l,true);
			pushValue(l,SingletonMonoBehaviour<EffectMgr>.Instance);
	
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"SingletonMonoBehaviour<<EffectMgr, Assembly-CSharp, Version=2.0.0.668, Culture=neutral, PublicKeyToken=null>>");
		SLua.LuaObject.addMember(l,Init);
		SLua.LuaObject.addMember(l,HasInstance_s);
		// Instance is added as a named member with a getter and a null setter, so Lua gets no
		// setter function for it.
		SLua.LuaObject.addMember(l,"Instance",get_Instance,null,false);
		SLua.LuaObject.createTypeMetatable(l,null, typeof(SingletonMonoBehaviour<EffectMgr>),typeof(UnityEngine.MonoBehaviour));
	}
}
