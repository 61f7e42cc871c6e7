/*
 * Makes NativeEmoji usable from Lua. reg fills the NativeEmoji type table with the static lookup
 * and sets constructor as the creation hook. Each callback pushes true before any results and
 * returns how many values it pushed. Any exception is reported through error.
 */
using LuaInterface;
using SLua;

public class Lua_NativeEmoji : SLua.LuaObject {
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			NativeEmoji o;
			o=new NativeEmoji();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int L2N_EmojiFindWordByKey_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			var ret=NativeEmoji.L2N_EmojiFindWordByKey(a1);
			pushValue(l,true);
			// The looked-up word is the second return value, after the success flag.
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	static public void reg(System.IntPtr l) {
		getTypeTable(l,"NativeEmoji");
		addMember(l,L2N_EmojiFindWordByKey_s);
		createTypeMetatable(l,constructor, typeof(NativeEmoji));
	}
}
