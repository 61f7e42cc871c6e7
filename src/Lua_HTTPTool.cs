/*
 * Exposes the static HTTP helpers of HTTPTool to Lua through SLua. Each _s callback reads its
 * arguments from fixed Lua stack slots and converts them, with Lua functions wrapped as Action
 * delegates by LuaDelegation. It then calls the matching HTTPTool method. Every callback first
 * pushes true as a success flag, then any return value, and returns how many values it pushed;
 * exceptions go to error instead. The asynchronous calls return only the flag, so their results
 * reach Lua solely through the callback. reg builds the HTTPTool type table, registers each
 * callback and attaches the constructor.
 */
using System;
using SLua;
using LuaInterface;
public class Lua_HTTPTool : LuaObject
{
	public 	Lua_HTTPTool ()
	{}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(IntPtr l)
	{
		try {
			HTTPTool obj;
			obj=new HTTPTool();
			// Pushes true and then the new instance, so Lua receives two values, matching the
			// returned count of 2.
			pushValue(l,true);
			pushValue(l,obj);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetTexture_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			System.Action<UnityEngine.Texture> callback;
			// Argument 2 is a Lua function that checkDelegate wraps as an Action<Texture> for
			// HTTPTool to invoke later, so the texture arrives through that delegate rather than
			// as a return value.
			LuaDelegation.checkDelegate(l,2,out callback);
			System.Single timeout;
			checkType(l,3,out timeout);
			HTTPTool.GetTexture(url,callback,timeout);
			// Only the success flag is returned: a call like GetTexture(url, fn, 5) yields just
			// true to Lua. If an argument check throws, the catch below runs before HTTPTool is
			// reached.
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetSprite_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			System.Action<UnityEngine.Sprite> callback;
			LuaDelegation.checkDelegate(l,2,out callback);
			System.Single timeout;
			checkType(l,3,out timeout);
			HTTPTool.GetSprite(url,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetText_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			System.Action<System.String> callback;
			LuaDelegation.checkDelegate(l,2,out callback);
			System.Single timeout;
			checkType(l,3,out timeout);
			HTTPTool.GetText(url,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetBytes_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			System.Action<System.Byte[]> callback;
			LuaDelegation.checkDelegate(l,2,out callback);
			System.Single timeout;
			checkType(l,3,out timeout);
			HTTPTool.GetBytes(url,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int Post_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			SLua.LuaTable table;
			// The table in slot 2 is passed to HTTPTool as a LuaTable without conversion, and the
			// Boolean callback in slot 3 receives the outcome of the post.
			checkType(l,2,out table);
			System.Action<System.Boolean> callback;
			LuaDelegation.checkDelegate(l,3,out callback);
			System.Single timeout;
			checkType(l,4,out timeout);
			HTTPTool.Post(url,table,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PostLuaTableWaitRespString_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			SLua.LuaTable table;
			checkType(l,2,out table);
			System.Action<System.String> callback;
			LuaDelegation.checkDelegate(l,3,out callback);
			System.Single timeout;
			checkType(l,4,out timeout);
			HTTPTool.PostLuaTableWaitRespString(url,table,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PostBinaryDataWaitRespBytes_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			string name;
			checkType(l,2,out name);
			System.Byte[] data;
			// checkArray converts the Lua value in slot 3 into a byte array before it is handed to
			// HTTPTool.
			checkArray(l,3,out data);
			System.Action<System.Byte[]> callback;
			LuaDelegation.checkDelegate(l,4,out callback);
			System.Single timeout;
			checkType(l,5,out timeout);
			HTTPTool.PostBinaryDataWaitRespBytes(url,name,data,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PostProtoBufferWaitRespProtoBuffer_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			string name;
			checkType(l,2,out name);
			System.IntPtr buffer;
			// Unlike the other posts, this payload arrives as a raw pointer in slot 3 plus a
			// length in slot 4. The callback in slot 5 is kept as a LuaFunction rather than
			// converted to a delegate.
			checkType(l,3,out buffer);
			System.Int32 length;
			checkType(l,4,out length);
			SLua.LuaFunction callback;
			checkType(l,5,out callback);
			System.Single timeout;
			checkType(l,6,out timeout);
			HTTPTool.PostProtoBufferWaitRespProtoBuffer(url,name,buffer,length,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int PostBinaryData_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			string fieldName;
			checkType(l,2,out fieldName);
			System.Byte[] data;
			// Seven arguments are read in this order: url, field name, data, file name, MIME type,
			// callback and timeout.
			checkArray(l,3,out data);
			string fileName;
			checkType(l,4,out fileName);
			string mimeType;
			checkType(l,5,out mimeType);
			System.Action<System.Boolean> callback;
			LuaDelegation.checkDelegate(l,6,out callback);
			System.Single timeout;
			checkType(l,7,out timeout);
			HTTPTool.PostBinaryData(url,fieldName,data,fileName,mimeType,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int CountDown_s(IntPtr l)
	{
		try {
			// CountDown has two overloads, chosen by the number of Lua arguments. Three selects
			// (url, callback, timeout); four inserts an existing WWW at slot 2, which shifts the
			// callback and timeout to slots 3 and 4.
			int count=LuaDLL.lua_gettop(l);
			if(count==3){
				string url;
				checkType(l,1,out url);
				System.Action<UnityEngine.WWW> callback;
				LuaDelegation.checkDelegate(l,2,out callback);
				System.Single timeout;
				checkType(l,3,out timeout);
				HTTPTool.CountDown(url,callback,timeout);
				pushValue(l,true);
				return 1;
			}
			else if(count==4){
				string url;
				checkType(l,1,out url);
				UnityEngine.WWW www;
				checkType(l,2,out www);
				System.Action<UnityEngine.WWW> callback;
				LuaDelegation.checkDelegate(l,3,out callback);
				System.Single timeout;
				checkType(l,4,out timeout);
				HTTPTool.CountDown(url,www,callback,timeout);
				pushValue(l,true);
				return 1;
			}
			// Any other count, such as 2 or 5, matches no overload, so false and a message are
			// pushed and 2 is returned without calling HTTPTool.
			pushValue(l,false);
			LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetURL_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			var ret=HTTPTool.GetURL(url);
			// Synchronous helpers like GetURL push their result after the flag, giving Lua two
			// return values.
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int GetWWW_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			UnityEngine.WWWForm form;
			checkType(l,2,out form);
			// The form read from slot 2 is handed over as it is, and the object HTTPTool returns
			// is pushed back to Lua.
			var ret=HTTPTool.GetWWW(url,form);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int WebRequest_GetBytes_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			System.Action<System.Byte[]> callback;
			LuaDelegation.checkDelegate(l,2,out callback);
			System.Single timeout;
			checkType(l,3,out timeout);
			HTTPTool.WebRequest_GetBytes(url,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int WebRequest_GetText_s(IntPtr l)
	{
		try {
			string url;
			checkType(l,1,out url);
			System.Action<System.String> callback;
			LuaDelegation.checkDelegate(l,2,out callback);
			System.Single timeout;
			checkType(l,3,out timeout);
			HTTPTool.WebRequest_GetText(url,callback,timeout);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	public static void reg(IntPtr l)
	{
		// Each addMember adds one _s callback to the HTTPTool table opened here.
		// createTypeMetatable runs last and binds constructor to the HTTPTool type.
		getTypeTable(l,"HTTPTool");
		addMember(l,GetTexture_s);
		addMember(l,GetSprite_s);
		addMember(l,GetText_s);
		addMember(l,GetBytes_s);
		addMember(l,Post_s);
		addMember(l,PostLuaTableWaitRespString_s);
		addMember(l,PostBinaryDataWaitRespBytes_s);
		addMember(l,PostProtoBufferWaitRespProtoBuffer_s);
		addMember(l,PostBinaryData_s);
		addMember(l,CountDown_s);
		addMember(l,GetURL_s);
		addMember(l,GetWWW_s);
		addMember(l,WebRequest_GetBytes_s);
		addMember(l,WebRequest_GetText_s);
		createTypeMetatable(l,constructor, typeof(HTTPTool));
	}
}
