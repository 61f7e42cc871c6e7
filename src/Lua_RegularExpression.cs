/*
 * Binds RegularExpression to Lua with a constructor that returns a new instance and two static
 * checks. Each check takes one string and returns a boolean. Every wrapper pushes true before its
 * results, so a Lua caller gets the success flag followed by the value. Exceptions are caught and
 * passed to SLua's error helper so they do not propagate out of the callback.
 */
using System;
public class Lua_RegularExpression : SLua.LuaObject{
	private static LuaInterface.LuaCSFunction _constructor=null;
	private static LuaInterface.LuaCSFunction _RC_CombinationOfCharType123_s=null;
	private static LuaInterface.LuaCSFunction _RC_CombinationOfCharType23_s=null;
	public Lua_RegularExpression()
	{}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try {
			RegularExpression o=new RegularExpression();
			// The leading true is the success flag and the new object follows it, which is why
			// this returns 2 rather than 1.
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int RC_CombinationOfCharType123_s(System.IntPtr l) {
		try {
				string a1;
			// Static wrappers have no self on the stack, so the only argument, a string, is read
			// from index 1.
			SLua.LuaObject.checkType(l,1,out a1);
				System.Boolean o;
				o=RegularExpression.RC_CombinationOfCharType123(a1);
			pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int RC_CombinationOfCharType23_s(System.IntPtr l) {
		try {
				string a1;
			// Same shape as the check above: one string in, success flag plus boolean out. Only
			// the C# method called differs.
			SLua.LuaObject.checkType(l,1,out a1);
				System.Boolean o;
				o=RegularExpression.RC_CombinationOfCharType23(a1);
			pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	public static void reg(IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"RegularExpression");
		SLua.LuaObject.addMember(l,RC_CombinationOfCharType123_s);
		SLua.LuaObject.addMember(l,RC_CombinationOfCharType23_s);
		SLua.LuaObject.createTypeMetatable(l,constructor, typeof(RegularExpression));
	}
}
