/*
 * Exposes C# functions to Lua. helper.guess returns a decrypted resource. coroutine.wait, next,
 * get and post suspend the calling Lua coroutine and resume it later from a C# callback. These
 * four share one pattern: they refuse to run on the main thread, pin the running coroutine in the
 * registry of the main state held by ScriptModule, yield, and in the callback resume it only if it
 * is still yielded, then drop the registry reference. Resume errors are turned into a traceback by
 * errorReport and logged. reg must be called on a state before Lua can use any of these functions.
 */
using LuaInterface;
using SLua;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace Framework
{
    public class ScriptHelper : LuaObject
    {
        public static int _a = 0;
        public static int _b;


        /// <summary>
        /// Lua signature guess(path, num). It loads the resource at path as a TextAsset,
        /// DES-decrypts its bytes with Setting.KEY and Setting.IV, and returns two values to Lua:
        /// true and the plaintext as a Lua string.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int guess(IntPtr L)
        {
            try
            {
                string path;
                checkType(L, 1, out path);

                int num;
                checkType(L, 2, out num);

                ResourceModule module = Driver.Query<ResourceModule>();
                if (module != null)
                {
                    ResourceHolder holder = module.LoadResourceHolder(path, false);
                    TextAsset textAsset = holder.As<TextAsset>();
                    byte[] sourceArray = textAsset != null ? textAsset.bytes : null;
                    // The holder is released as soon as its bytes are taken, before decryption, so
                    // it is freed even when the asset is not a TextAsset.
                    holder.Release();
                    if (sourceArray != null)
                    {
                        MemoryStream mem_stream = new MemoryStream();
                        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                        // These settings must match the encrypting side: ECB mode with PKCS7
                        // padding, the same as GetScriptsMap in ScriptModule. A wrong key or
                        // padding makes FlushFinalBlock throw, and the catch reports that to Lua.
                        des.Mode = CipherMode.ECB;
                        des.Padding = PaddingMode.PKCS7;
                        CryptoStream cs_de = new CryptoStream(mem_stream, des.CreateDecryptor(Setting.KEY, Setting.IV), CryptoStreamMode.Write); // 创建写入流
                        cs_de.Write(sourceArray, 0, sourceArray.Length);        // 写入加密后的字符
						cs_de.FlushFinalBlock();               // 写入缓冲区到内存中

                        LuaDLL.lua_pushboolean(L, true);
                        // GetBuffer returns the whole internal array, which can be longer than the
                        // data written, so the stream's Length is passed rather than the buffer's
                        // length.
                        LuaDLL.lua_pushlstring(L, mem_stream.GetBuffer(), (int)mem_stream.Length);
                        return 2;
                    }
                    // Reached when As<TextAsset> gives null, so there are no bytes to decrypt.
                    return error(L, "guess failed!");
                }
                return error(L, "ResourceModule not exist!");
            }
            catch (Exception e)
            {
                return error(L, e);
            }
        }

        /// <summary>
        /// Lua signature coroutine.wait(seconds). It suspends the calling coroutine and hands its
        /// resumption to Loom.DelayRunAction together with seconds. When that action runs, the
        /// coroutine resumes with true as the result of wait.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int wait(IntPtr l)
        {
		try {
            ScriptModule lsu = Driver.Query<ScriptModule>();
		  if (lsu != null) {
		    // lua_pushthread pushes the running thread and returns 1 only for the main thread,
		    // which cannot yield, so the call is rejected there.
		    if (LuaDLL.lua_pushthread(l) == 1) {
                return error(l, "should put wait call into lua coroutine.");
              }
            IntPtr mainL = Driver.Query<ScriptModule>().State.L;
            // The pushed thread is moved onto the main state and referenced in its registry, so no
            // suspended coroutine is collected while no Lua value points at it. The callback
            // captures threadRef so it can release the reference later.
            LuaDLL.lua_xmove(l, mainL, 1);
            int threadRef = LuaDLL.luaL_ref(Driver.Query<ScriptModule>().State.L, LuaIndexes.LUA_REGISTRYINDEX);
			float seconds = 0f;
			checkType(l, 1, out seconds);
            Loom.DelayRunAction(()=>{
               // Status 1 means the coroutine is still yielded. Any other status means it was
               // resumed or ended elsewhere, so it is not resumed again, only unreferenced.
               int status = LuaDLL.lua_status(l);
               if(status == 1)
               {
                   LuaDLL.lua_pushboolean(l, true);
                   // The one pushed value, true, becomes the return value of wait inside Lua.
                   // Return codes above 1 are errors (0 is success, 1 is another yield), and the
                   // error value is then on the coroutine's stack for errorReport.
                   int nret = LuaDLL.lua_resume(l, 1);
                   if (nret > 1)
                   {
                       errorReport(l);
                   }
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
               }
               else
               {
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
                   error(l, "error thread status:" + status);
               }
            }, seconds);
		} else {
            return error(l, "ScriptModule not exist!");
		}
            // Yielding with zero results suspends the coroutine here. It is resumed only from the
            // callback above.
            return LuaDLL.lua_yield(l, 0);
		}
		catch (Exception e) {
            return error(l, e);
		}
        }
    
        /// <summary>
        /// Lua signature coroutine.next(). It works like wait but passes no delay to
        /// Loom.DelayRunAction, so the coroutine resumes with true when that action runs.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int next(IntPtr l)
        {
        try {
            ScriptModule lsu = Driver.Query<ScriptModule>();
          if (lsu != null) {
            if (LuaDLL.lua_pushthread(l) == 1) {
                return error(l, "should put wait call into lua coroutine.");
              }
            IntPtr mainL = Driver.Query<ScriptModule>().State.L;
            LuaDLL.lua_xmove(l, mainL, 1);
            int threadRef = LuaDLL.luaL_ref(Driver.Query<ScriptModule>().State.L, LuaIndexes.LUA_REGISTRYINDEX);
            Loom.DelayRunAction(()=>{
               int status = LuaDLL.lua_status(l);
               if(status == 1)
               {
                   LuaDLL.lua_pushboolean(l, true);
                   int nret = LuaDLL.lua_resume(l, 1);
                   if (nret > 1)
                   {
                       errorReport(l);
                   }
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
               }
               else
               {
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
                   error(l, "error thread status:" + status);
               }
            });
        } else {
            return error(l, "ScriptModule not exist!");
        }
            return LuaDLL.lua_yield(l, 0);
        }
        catch (Exception e) {
            return error(l, e);
        }
        }

        /// <summary>
        /// Lua signature coroutine.get(url, timeout[, isWebRequest]). It starts NetModule.Get and
        /// suspends the coroutine. The callback resumes it with three values (true, the success
        /// flag and the response text), so Lua reads them as local ok, success, text =
        /// coroutine.get(url, 5).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get(IntPtr l)
		{
		try {
            // The argument count is read before the thread is pushed, so that push does not change
            // it. The third argument is read only when exactly three are given; otherwise
            // isWebRequest stays true.
            int paramLength = LuaDLL.lua_gettop(l);
            NetModule net = Driver.Query<NetModule>();
            ScriptModule lsu = Driver.Query<ScriptModule>();
		  if (net != null && lsu != null) {
		    if (LuaDLL.lua_pushthread(l) == 1) {
                return error(l, "should put wait call into lua coroutine.");
              }
            IntPtr mainL = Driver.Query<ScriptModule>().State.L;
            LuaDLL.lua_xmove(l, mainL, 1);
            int threadRef = LuaDLL.luaL_ref(Driver.Query<ScriptModule>().State.L, LuaIndexes.LUA_REGISTRYINDEX);
            checkType(l, 1, out string url);
            float timeout = -1f;
            checkType(l, 2, out timeout);
            bool isWebRequest = true;
            if (paramLength == 3)
            {
                checkType(l, 3, out isWebRequest);
            }
            net.Get(url, timeout, isWebRequest, (state, text) =>
            {
               int status = LuaDLL.lua_status(l);
               if(status == 1)
               {
                   LuaDLL.lua_pushboolean(l, true);
                   LuaDLL.lua_pushboolean(l, state);
                   LuaDLL.lua_pushstring(l, text);
                   int nret = LuaDLL.lua_resume(l, 3);
                   if (nret > 1)
                   {
                       errorReport(l);
                   }
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
               }
               else
               {
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
                   error(l, "error thread status:" + status);
               }
            });
            return LuaDLL.lua_yield(l, 0);
		} else {
return error(l, "NetModule or ScriptModule not exist!");
		}
		}
		catch (Exception e) {
return error(l, e);
		}
        }

        /// <summary>
        /// Lua signature coroutine.post(url, timeout, table[, isWebRequest]). It flattens the table
        /// into string key/value pairs, starts NetModule.Post with them and suspends the coroutine
        /// as get does. It resumes with true, the success flag and the response text.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int post(IntPtr l)
		{
		try {
            int paramLength = LuaDLL.lua_gettop(l);
            NetModule net = Driver.Query<NetModule>();
            ScriptModule lsu = Driver.Query<ScriptModule>();
		  if (net != null && lsu != null) {
		    if (LuaDLL.lua_pushthread(l) == 1) {
                return error(l, "should put wait call into lua coroutine.");
              }
            IntPtr mainL = Driver.Query<ScriptModule>().State.L;
            LuaDLL.lua_xmove(l, mainL, 1);
            int threadRef = LuaDLL.luaL_ref(Driver.Query<ScriptModule>().State.L, LuaIndexes.LUA_REGISTRYINDEX);
            checkType(l, 1, out string url);
            checkType(l, 2, out float timeout);
            checkType(l, 3, out LuaTable t);
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Keys and values are converted with ToString. Two keys with the same string form,
            // such as 1 and "1", make Add throw, and the catch turns that into a Lua error.
            foreach(LuaTable.TablePair p in t)
            {
                data.Add(p.key.ToString(), p.value.ToString());
            }
            // The LuaTable wrapper is disposed once copied, since only the dictionary is passed to
            // NetModule.
            t.Dispose();
            t=null;
            bool isWebRequest = true;
            // isWebRequest defaults to true and is read only when exactly four arguments are
            // given.
            if (paramLength == 4)
            {
                checkType(l, 4, out isWebRequest);
            }
            net.Post(url, timeout, data, isWebRequest, (state, text) =>
            {
               int status = LuaDLL.lua_status(l);
               if(status == 1)
               {
                   LuaDLL.lua_pushboolean(l, true);
                   LuaDLL.lua_pushboolean(l, state);
                   LuaDLL.lua_pushstring(l, text);
                   int nret = LuaDLL.lua_resume(l, 3);
                   if (nret > 1)
                   {
                       errorReport(l);
                   }
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
               }
               else
               {
                   LuaDLL.luaL_unref(mainL, LuaIndexes.LUA_REGISTRYINDEX, threadRef);
                   error(l, "error thread status:" + status);
               }
            });
            return LuaDLL.lua_yield(l, 0);
		} else {
return error(l, "NetModule or ScriptModule not exist!");
		}
		}
		catch (Exception e) {
return error(l, e);
		}
        }

        /// <summary>
        /// Expects the error value on top of the stack. Trace for entry stack [err]: it pushes
        /// debug and debug.traceback, copies err (now at -3) and level 1, then calls traceback,
        /// leaving [err, debug, text]. It removes debug, logs the text and pops it, so the stack
        /// ends as it was on entry.
        /// </summary>
        static int errorReport(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "debug");
			LuaDLL.lua_getfield(L, -1, "traceback");
            LuaDLL.lua_pushvalue(L, -3);
			LuaDLL.lua_pushnumber(L, 1);
			LuaDLL.lua_call(L, 2, 1);
			LuaDLL.lua_remove(L, -2);
            SLua.Logger.LogError(LuaDLL.lua_tostring(L, -1));
            LuaDLL.lua_pop(L, 1);
            return 0;
        }

        /// <summary>
        /// Registers each function under a Lua table name: guess under helper, and wait, next, get
        /// and post under coroutine.
        /// </summary>
        public static void reg(IntPtr l)
        {
            reg(l, guess, "helper");
            reg(l, wait, "coroutine");
            reg(l, next, "coroutine");
            reg(l, get, "coroutine");
            reg(l, post, "coroutine");
        }
    }
}
