/*
 * Binds the ResourceHelper component to Lua, exposing a constructor and two instance methods.
 * LoadGameObjectInstance takes a string and a Lua callback that is turned into an
 * Action<GameObject>, and returns an Int32. DestroyGameObjectInstance takes an Int32. Overloads
 * are chosen by counting stack slots. The type is registered with
 * SingletonMonoBehaviour<ResourceHelper> as its base type.
 */
using System;
public class Lua_ResourceHelper : SLua.LuaObject{
	private static LuaInterface.LuaCSFunction _constructor=null;
	private static LuaInterface.LuaCSFunction _LoadGameObjectInstance=null;
	private static LuaInterface.LuaCSFunction _DestroyGameObjectInstance=null;
	public Lua_ResourceHelper()
	{}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try {
			ResourceHelper o=new ResourceHelper();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int LoadGameObjectInstance(IntPtr l) {
		try {
			// The count includes self at index 1. For example, obj:LoadGameObjectInstance(s, cb)
			// gives 3 and selects the two-argument overload, while adding a boolean in the middle
			// gives 4. Any other count skips both branches.
			int count=LuaInterface.LuaDLL.lua_gettop(l);
			
			if(count==3){
					ResourceHelper self=(ResourceHelper)checkSelf(l);
					string a1;
				checkType(l,2,out a1);
					System.Action<UnityEngine.GameObject> a2;
				// SLua's delegation helper converts the Lua value at index 3 into an
				// Action<GameObject> before the C# overload is called.
				SLua.LuaDelegation.checkDelegate(l,3,out a2);
					System.Int32 o;
					o=self.LoadGameObjectInstance(a1,a2);
				pushValue(l,true);
				SLua.LuaObject.pushValue(l,o);
				return 2;
			}
			else if(count==4){
					ResourceHelper self=(ResourceHelper)checkSelf(l);
					string a1;
				checkType(l,2,out a1);
					System.Boolean a2;
				// In the four-slot overload the boolean sits at index 3, which pushes the callback
				// to index 4.
				checkType(l,3,out a2);
					System.Action<UnityEngine.GameObject> a3;
				SLua.LuaDelegation.checkDelegate(l,4,out a3);
					System.Int32 o;
					o=self.LoadGameObjectInstance(a1,a2,a3);
				pushValue(l,true);
				SLua.LuaObject.pushValue(l,o);
				return 2;
			}
			// An unmatched argument count returns false plus a message instead of throwing. The
			// Lua side therefore sees a failed call rather than a caught exception.
			pushValue(l,false);
			LuaInterface.LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int DestroyGameObjectInstance(IntPtr l) {
		try {
			// This instance method reads self from index 1, so the Int32 argument is at index 2.
			// Only the success flag is returned.
			ResourceHelper self=(ResourceHelper)checkSelf(l);
				System.Int32 a1;
			checkType(l,2,out a1);
			self.DestroyGameObjectInstance(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	public static void reg(IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"ResourceHelper");
		SLua.LuaObject.addMember(l,LoadGameObjectInstance);
		SLua.LuaObject.addMember(l,DestroyGameObjectInstance);
		SLua.LuaObject.createTypeMetatable(l,constructor, typeof(ResourceHelper),typeof(SingletonMonoBehaviour<ResourceHelper>));
	}
}
