/*
 * Makes NetManager usable from Lua, both per-instance methods and static network functions.
 * Instance callbacks get the object at stack index 1 through checkSelf and read their arguments
 * from index 2 on. The _s callbacks are static and start at index 1. Every callback pushes true
 * ahead of any result and returns the count of values pushed, so Lua always sees the success flag
 * first. reg attaches all methods, four field accessors and the constructor to the NetManager type
 * table.
 */
using LuaInterface;
using SLua;

public class Lua_NetManager : SLua.LuaObject {
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			NetManager o;
			// Lua gets back the success flag and the new instance. Create_s and CreateKCP_s below
			// are separate static entry points whose results are pushed the same way.
			o=new NetManager();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int AsyncConnect(System.IntPtr l) {
		try {
			// The object has to be the first stack value, which Lua's colon call syntax supplies.
			// A dot call puts the host string there instead, and checkSelf fails on it.
			NetManager self=(NetManager)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Action<System.Boolean> a3;
			// Stack positions 2 to 7 map in order onto AsyncConnect's six parameters. Positions 4
			// and 5 are turned into C# delegates (an Action<bool> and an Action), while position 6
			// stays a raw LuaFunction.
			LuaDelegation.checkDelegate(l,4,out a3);
			System.Action a4;
			LuaDelegation.checkDelegate(l,5,out a4);
			SLua.LuaFunction a5;
			checkType(l,6,out a5);
			System.Int32 a6;
			checkType(l,7,out a6);
			self.AsyncConnect(a1,a2,a3,a4,a5,a6);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SendBufferWithPtr(System.IntPtr l) {
		try {
			// Overloads are told apart only by the stack count, and that count includes self. For
			// example, self plus three values gives 4, and the two trailing booleans raise it to
			// 6.
			int argc = LuaDLL.lua_gettop(l);
			if(argc==4){
				NetManager self=(NetManager)checkSelf(l);
				System.Int32 a1;
				checkType(l,2,out a1);
				System.IntPtr a2;
				checkType(l,3,out a2);
				System.Int32 a3;
				checkType(l,4,out a3);
				self.SendBufferWithPtr(a1,a2,a3);
				pushValue(l,true);
				return 1;
			}
			else if(argc==6){
				NetManager self=(NetManager)checkSelf(l);
				System.Int32 a1;
				checkType(l,2,out a1);
				System.IntPtr a2;
				checkType(l,3,out a2);
				System.Int32 a3;
				checkType(l,4,out a3);
				System.Boolean a4;
				checkType(l,5,out a4);
				System.Boolean a5;
				checkType(l,6,out a5);
				self.SendBufferWithPtr(a1,a2,a3,a4,a5);
				pushValue(l,true);
				return 1;
			}
			// Any other count, such as self plus four values (argc 5), ends here. The failure is
			// reported by pushing false and a message rather than by throwing.
			pushValue(l,false);
			LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int Disconnect(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			self.Disconnect();
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int Timeout(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			self.Timeout();
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SetKcpMode(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Boolean a1;
			checkType(l,2,out a1);
			System.UInt32 a2;
			checkType(l,3,out a2);
			// The boolean comes from position 2 and the unsigned 32-bit value from position 3.
			self.SetKcpMode(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GenerateEncryptionRandomSeed(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			var ret=self.GenerateEncryptionRandomSeed();
			pushValue(l,true);
			// The seed from this instance is the second return value.
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SetRC4Key(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			// Both int arguments are read from positions 2 and 3 and passed on unchanged.
			self.SetRC4Key(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetCheckCode(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Byte[] a1;
			// checkArray turns the Lua value at index 2 into a byte array. GetCheckCode computes
			// its result from that array, and the result is pushed after the success flag.
			checkArray(l,2,out a1);
			var ret=self.GetCheckCode(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int AddImmediatelyHandle(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Action<System.Byte[]> a2;
			LuaDelegation.checkDelegate(l,3,out a2);
			System.Boolean a3;
			checkType(l,4,out a3);
			// The int id, the handler delegate and a boolean come from positions 2 to 4.
			// RemoveImmediatelyHandle reads the same id and delegate but no boolean.
			self.AddImmediatelyHandle(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int RemoveImmediatelyHandle(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Action<System.Byte[]> a2;
			LuaDelegation.checkDelegate(l,3,out a2);
			self.RemoveImmediatelyHandle(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SetImmediatelyHandleState(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// Takes only an id and a boolean; no delegate is read here.
			self.SetImmediatelyHandleState(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SendAllCacheImportantData(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			self.SendAllCacheImportantData();
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int DispatchMsg_s(System.IntPtr l) {
		try {
			// DispatchMsg is static and takes no arguments, so this callback reads nothing from
			// the stack and needs no NetManager instance.
			NetManager.DispatchMsg();
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int Create_s(System.IntPtr l) {
		try {
			var ret=NetManager.Create();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int CreateKCP_s(System.IntPtr l) {
		try {
			System.UInt32 a1;
			checkType(l,1,out a1);
			// Read from index 1 because static callbacks have no self slot.
			var ret=NetManager.CreateKCP(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int CloseAll_s(System.IntPtr l) {
		try {
			NetManager.CloseAll();
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetTotalReceiveByteNum_s(System.IntPtr l) {
		try {
			// The four GetTotal callbacks are static, take no arguments and each return one value
			// after the success flag.
			var ret=NetManager.GetTotalReceiveByteNum();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetTotalSendByteNum_s(System.IntPtr l) {
		try {
			var ret=NetManager.GetTotalSendByteNum();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetTotalRecvQueueNum_s(System.IntPtr l) {
		try {
			var ret=NetManager.GetTotalRecvQueueNum();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int GetTotalSendQueueNum_s(System.IntPtr l) {
		try {
			var ret=NetManager.GetTotalSendQueueNum();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int AddListener_s(System.IntPtr l) {
		try {
			System.Int32 a1;
			checkType(l,1,out a1);
			System.Action<System.Byte[]> a2;
			LuaDelegation.checkDelegate(l,2,out a2);
			System.Boolean a3;
			checkType(l,3,out a3);
			// Same argument shape as AddImmediatelyHandle, but static, so the id, delegate and
			// flag sit at indexes 1 to 3 instead of 2 to 4.
			NetManager.AddListener(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int RemoveListener_s(System.IntPtr l) {
		try {
			System.Int32 a1;
			checkType(l,1,out a1);
			System.Action<System.Byte[]> a2;
			LuaDelegation.checkDelegate(l,2,out a2);
			NetManager.RemoveListener(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SetMsgHandlerCSBlockState_s(System.IntPtr l) {
		try {
			System.Int32 a1;
			checkType(l,1,out a1);
			System.Boolean a2;
			checkType(l,2,out a2);
			// The id comes from index 1 and the state flag from index 2.
			NetManager.SetMsgHandlerCSBlockState(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int set_m_TimeoutAction(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Action v;
			// checkDelegate's return code says how Lua is changing the field. 0 replaces the whole
			// delegate, 1 appends v with += and 2 removes it with -=. Any other code leaves the
			// field as it was but still reports success.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.m_TimeoutAction=v;
			else if(op==1) self.m_TimeoutAction+=v;
			else if(op==2) self.m_TimeoutAction-=v;
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int get_m_IsUseEncryption(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			pushValue(l,true);
			// Pushes the current flag after the success marker, two values in all.
			pushValue(l,self.m_IsUseEncryption);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int set_m_IsUseEncryption(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.m_IsUseEncryption=v;
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int get_m_ClientSendRC4Key(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.m_ClientSendRC4Key);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int set_m_ClientSendRC4Key(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Byte[] v;
			checkArray(l,2,out v);
			// The field is replaced with the array read at index 2; nothing here updates single
			// bytes.
			self.m_ClientSendRC4Key=v;
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int get_m_ClientReceiveRC4Key(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.m_ClientReceiveRC4Key);
			return 2;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int set_m_ClientReceiveRC4Key(System.IntPtr l) {
		try {
			NetManager self=(NetManager)checkSelf(l);
			System.Byte[] v;
			checkArray(l,2,out v);
			// Works like set_m_ClientSendRC4Key, but for the receive-side field.
			self.m_ClientReceiveRC4Key=v;
			pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return error(l,e);
		}
	}
	static public void reg(System.IntPtr l) {
		// Members go into the table that getTypeTable opens. createTypeMetatable runs last, with
		// constructor as the creation hook.
		getTypeTable(l,"NetManager");
		addMember(l,AsyncConnect);
		addMember(l,SendBufferWithPtr);
		addMember(l,Disconnect);
		addMember(l,Timeout);
		addMember(l,SetKcpMode);
		addMember(l,GenerateEncryptionRandomSeed);
		addMember(l,SetRC4Key);
		addMember(l,GetCheckCode);
		addMember(l,AddImmediatelyHandle);
		addMember(l,RemoveImmediatelyHandle);
		addMember(l,SetImmediatelyHandleState);
		addMember(l,SendAllCacheImportantData);
		addMember(l,DispatchMsg_s);
		addMember(l,Create_s);
		addMember(l,CreateKCP_s);
		addMember(l,CloseAll_s);
		addMember(l,GetTotalReceiveByteNum_s);
		addMember(l,GetTotalSendByteNum_s);
		addMember(l,GetTotalRecvQueueNum_s);
		addMember(l,GetTotalSendQueueNum_s);
		addMember(l,AddListener_s);
		addMember(l,RemoveListener_s);
		addMember(l,SetMsgHandlerCSBlockState_s);
		// The getter is null, so Lua can assign or add to m_TimeoutAction but has no read accessor
		// for it.
		addMember(l,"m_TimeoutAction",null,set_m_TimeoutAction,true);
		addMember(l,"m_IsUseEncryption",get_m_IsUseEncryption,set_m_IsUseEncryption,true);
		addMember(l,"m_ClientSendRC4Key",get_m_ClientSendRC4Key,set_m_ClientSendRC4Key,true);
		addMember(l,"m_ClientReceiveRC4Key",get_m_ClientReceiveRC4Key,set_m_ClientReceiveRC4Key,true);
		createTypeMetatable(l,constructor, typeof(NetManager));
	}
}
