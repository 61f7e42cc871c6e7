/*
 * Exposes the static API of ShareSdkWraper to Lua. It covers platform initializers for Android and
 * iOS, a general Init, a share call, registration of Lua callbacks for share, auth and user-info
 * results, two count getters, a link getter and a save call. Each wrapper reads its arguments from
 * stack index 1 upward, in the exact order and types the C# method declares, then calls it. It
 * pushes true as a success flag, followed by any return value. Void calls return 1 and getters
 * return 2. Any thrown exception is caught and handed to SLua's error helper.
 */
using System;
/// <summary>
/// Apart from the constructor, every bound method is static and reads no self, so index 1 always
/// holds the first real parameter.
/// </summary>
public class Lua_ShareSdkWraper : SLua.LuaObject{
	private static LuaInterface.LuaCSFunction _constructor=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_Facebook_Android_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_Facebook_Ios_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_Twitter_Android_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_Twitter_Ios_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_WeChat_Android_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_WeChat_Ios_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_WeChatMoment_Android_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_WeChatMoment_Ios_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_QZone_Android_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_QZone_Ios_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_SinaWeibo_Android_s=null;
	private static LuaInterface.LuaCSFunction _InitPlatform_SinaWeibo_Ios_s=null;
	private static LuaInterface.LuaCSFunction _Init_s=null;
	private static LuaInterface.LuaCSFunction _DoShare_s=null;
	private static LuaInterface.LuaCSFunction _OnShareResultHandler_s=null;
	private static LuaInterface.LuaCSFunction _OnAuthResultHandler_s=null;
	private static LuaInterface.LuaCSFunction _OnGetUserInfoResultHandler_s=null;
	private static LuaInterface.LuaCSFunction _GetTodayEarnedCandyNum_s=null;
	private static LuaInterface.LuaCSFunction _GetAccumulateEarnedCandyNum_s=null;
	private static LuaInterface.LuaCSFunction _GetSpecificLink_s=null;
	private static LuaInterface.LuaCSFunction _SaveToPhotoAlbum_s=null;
	public Lua_ShareSdkWraper()
	{}

	/// <summary>
	/// Creates a plain instance and returns it after the success flag. All the other bound members
	/// are static and read no instance from the stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try {
			ShareSdkWraper o=new ShareSdkWraper();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// This Android initializer takes a string, then an int, then three strings: five arguments in
	/// all. Its iOS counterpart below puts the int first, so a Lua call written for one order does
	/// not fit the other.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_Facebook_Android_s(System.IntPtr l) {
		try {
				string a1;
			SLua.LuaObject.checkType(l,1,out a1);
				System.Int32 a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				string a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_Facebook_Android(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// This iOS initializer takes an int first, then four strings. Every iOS initializer in this
	/// binding starts with an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_Facebook_Ios_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				string a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_Facebook_Ios(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same five-argument layout as the first Android initializer: string, int, then three strings.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_Twitter_Android_s(System.IntPtr l) {
		try {
				string a1;
			SLua.LuaObject.checkType(l,1,out a1);
				System.Int32 a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				string a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_Twitter_Android(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Reads only four arguments, an int then three strings. Nothing past index 4 is looked at.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_Twitter_Ios_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
			ShareSdkWraper.InitPlatform_Twitter_Ios(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// The fifth argument is read as a boolean rather than a string, unlike the two Android
	/// initializers above.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_WeChat_Android_s(System.IntPtr l) {
		try {
				string a1;
			SLua.LuaObject.checkType(l,1,out a1);
				System.Int32 a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				System.Boolean a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_WeChat_Android(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Reads only three arguments: an int, then two strings.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_WeChat_Ios_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
			ShareSdkWraper.InitPlatform_WeChat_Ios(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same argument shape as the Android wrapper just above: string, int, string, string, boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_WeChatMoment_Android_s(System.IntPtr l) {
		try {
				string a1;
			SLua.LuaObject.checkType(l,1,out a1);
				System.Int32 a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				System.Boolean a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_WeChatMoment_Android(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same three-argument shape as the iOS wrapper above it: an int, then two strings.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_WeChatMoment_Ios_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
			ShareSdkWraper.InitPlatform_WeChatMoment_Ios(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Again a string, an int, two strings and a trailing boolean at index 5.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_QZone_Android_s(System.IntPtr l) {
		try {
				string a1;
			SLua.LuaObject.checkType(l,1,out a1);
				System.Int32 a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				System.Boolean a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_QZone_Android(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Four arguments, an int then three strings, the same shape as the four-argument iOS wrapper
	/// earlier.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_QZone_Ios_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
			ShareSdkWraper.InitPlatform_QZone_Ios(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// This is the one Android initializer that starts with the int, and the only wrapper here with
	/// six arguments: an int, four strings, then a boolean at index 6.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_SinaWeibo_Android_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				string a5;
			SLua.LuaObject.checkType(l,5,out a5);
				System.Boolean a6;
			SLua.LuaObject.checkType(l,6,out a6);
			ShareSdkWraper.InitPlatform_SinaWeibo_Android(a1,a2,a3,a4,a5,a6);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Five arguments, an int then four strings. There is no trailing boolean, unlike its Android
	/// counterpart.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int InitPlatform_SinaWeibo_Ios_s(System.IntPtr l) {
		try {
				System.Int32 a1;
			SLua.LuaObject.checkType(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				string a5;
			SLua.LuaObject.checkType(l,5,out a5);
			ShareSdkWraper.InitPlatform_SinaWeibo_Ios(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Takes a single string from index 1. This binding enforces no call order between Init and the
	/// platform initializers.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int Init_s(System.IntPtr l) {
		try {
				string a1;
			SLua.LuaObject.checkType(l,1,out a1);
			ShareSdkWraper.Init(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Argument 1 is read with checkEnum, so Lua must pass a value that converts to PlatformType.
	/// Indices 2 to 10 are read as nine strings in fixed positions, so each string's slot decides
	/// which parameter it fills.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int DoShare_s(System.IntPtr l) {
		try {
				cn.sharesdk.unity3d.PlatformType a1;
			SLua.LuaObject.checkEnum<cn.sharesdk.unity3d.PlatformType>(l,1,out a1);
				string a2;
			SLua.LuaObject.checkType(l,2,out a2);
				string a3;
			SLua.LuaObject.checkType(l,3,out a3);
				string a4;
			SLua.LuaObject.checkType(l,4,out a4);
				string a5;
			SLua.LuaObject.checkType(l,5,out a5);
				string a6;
			SLua.LuaObject.checkType(l,6,out a6);
				string a7;
			SLua.LuaObject.checkType(l,7,out a7);
				string a8;
			SLua.LuaObject.checkType(l,8,out a8);
				string a9;
			SLua.LuaObject.checkType(l,9,out a9);
				string a10;
			SLua.LuaObject.checkType(l,10,out a10);
			ShareSdkWraper.DoShare(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Passes the Lua function at index 1 on to ShareSdkWraper. The binding keeps only a local
	/// reference, so when the function runs is decided on the C# side.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int OnShareResultHandler_s(System.IntPtr l) {
		try {
				SLua.LuaFunction a1;
			SLua.LuaObject.checkType(l,1,out a1);
			ShareSdkWraper.OnShareResultHandler(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same pattern as the share-result handler: one Lua function in, only the success flag out.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int OnAuthResultHandler_s(System.IntPtr l) {
		try {
				SLua.LuaFunction a1;
			SLua.LuaObject.checkType(l,1,out a1);
			ShareSdkWraper.OnAuthResultHandler(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same pattern again, used for the user-info result callback.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int OnGetUserInfoResultHandler_s(System.IntPtr l) {
		try {
				SLua.LuaFunction a1;
			SLua.LuaObject.checkType(l,1,out a1);
			ShareSdkWraper.OnGetUserInfoResultHandler(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Takes no arguments and returns the success flag followed by the Int32 from the C# call.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetTodayEarnedCandyNum_s(System.IntPtr l) {
		try {
				System.Int32 o;
				o=ShareSdkWraper.GetTodayEarnedCandyNum();
			pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same two-value shape as the getter above.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetAccumulateEarnedCandyNum_s(System.IntPtr l) {
		try {
				System.Int32 o;
				o=ShareSdkWraper.GetAccumulateEarnedCandyNum();
			pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Same shape as the count getters, but the second value is the System.String from the C# call.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetSpecificLink_s(System.IntPtr l) {
		try {
				System.String o;
				o=ShareSdkWraper.GetSpecificLink();
			pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Takes no arguments and returns only the success flag.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SaveToPhotoAlbum_s(System.IntPtr l) {
		try {
			ShareSdkWraper.SaveToPhotoAlbum();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	/// <summary>
	/// Every static wrapper above is added to the ShareSdkWraper type table here. A wrapper missing
	/// from this list compiles but cannot be reached from Lua.
	/// </summary>
	public static void reg(IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"ShareSdkWraper");
		SLua.LuaObject.addMember(l,InitPlatform_Facebook_Android_s);
		SLua.LuaObject.addMember(l,InitPlatform_Facebook_Ios_s);
		SLua.LuaObject.addMember(l,InitPlatform_Twitter_Android_s);
		SLua.LuaObject.addMember(l,InitPlatform_Twitter_Ios_s);
		SLua.LuaObject.addMember(l,InitPlatform_WeChat_Android_s);
		SLua.LuaObject.addMember(l,InitPlatform_WeChat_Ios_s);
		SLua.LuaObject.addMember(l,InitPlatform_WeChatMoment_Android_s);
		SLua.LuaObject.addMember(l,InitPlatform_WeChatMoment_Ios_s);
		SLua.LuaObject.addMember(l,InitPlatform_QZone_Android_s);
		SLua.LuaObject.addMember(l,InitPlatform_QZone_Ios_s);
		SLua.LuaObject.addMember(l,InitPlatform_SinaWeibo_Android_s);
		SLua.LuaObject.addMember(l,InitPlatform_SinaWeibo_Ios_s);
		SLua.LuaObject.addMember(l,Init_s);
		SLua.LuaObject.addMember(l,DoShare_s);
		SLua.LuaObject.addMember(l,OnShareResultHandler_s);
		SLua.LuaObject.addMember(l,OnAuthResultHandler_s);
		SLua.LuaObject.addMember(l,OnGetUserInfoResultHandler_s);
		SLua.LuaObject.addMember(l,GetTodayEarnedCandyNum_s);
		SLua.LuaObject.addMember(l,GetAccumulateEarnedCandyNum_s);
		SLua.LuaObject.addMember(l,GetSpecificLink_s);
		SLua.LuaObject.addMember(l,SaveToPhotoAlbum_s);
		// The constructor is passed separately and no base type is given, unlike the component
		// bindings.
		SLua.LuaObject.createTypeMetatable(l,constructor, typeof(ShareSdkWraper));
	}
}
