/*
 * Makes NativeIOSDeviceID's four static calls and its constructor usable from Lua under the name
 * NativeIOSDeviceID. Static callbacks get no self value, so they read their string arguments
 * starting at stack index 1. Each one calls straight through to NativeIOSDeviceID, then pushes
 * true and, for Create and Read, the returned value. The returned int tells Lua how many values to
 * take. Exceptions are caught and handed to error so they never escape into native code.
 */
using LuaInterface;
using SLua;

public class Lua_NativeIOSDeviceID : SLua.LuaObject {
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			NativeIOSDeviceID o;
			o=new NativeIOSDeviceID();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int NativeIosDeviceInit_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			System.String a2;
			checkType(l,2,out a2);
			System.String a3;
			checkType(l,3,out a3);
			// Stack positions 1 to 3 map one-to-one onto the three string parameters, in order.
			NativeIOSDeviceID.NativeIosDeviceInit(a1,a2,a3);
			pushValue(l,true);
			// Returns 1 because the void call leaves only the success flag on the stack.
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int NativeIosDeviceCreate_s(System.IntPtr l) {
		try {
			var ret=NativeIOSDeviceID.NativeIosDeviceCreate();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int NativeIosDeviceSave_s(System.IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			NativeIOSDeviceID.NativeIosDeviceSave(a1);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int NativeIosDeviceRead_s(System.IntPtr l) {
		try {
			var ret=NativeIOSDeviceID.NativeIosDeviceRead();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	static public void reg(System.IntPtr l) {
		getTypeTable(l,"NativeIOSDeviceID");
		addMember(l,NativeIosDeviceInit_s);
		addMember(l,NativeIosDeviceCreate_s);
		addMember(l,NativeIosDeviceSave_s);
		addMember(l,NativeIosDeviceRead_s);
		createTypeMetatable(l,constructor, typeof(NativeIOSDeviceID));
	}
}
