/*
 * Owns the Lua state and its lifecycle as a Module. Installing starts CoInstalling, which builds
 * the state, opens libraries and bindings and registers ScriptHelper. It then decrypts and unzips
 * the packaged scripts into a name-to-bytes map and sets LuaState.loaderDelegate to resolve script
 * names. IsInstallingDone reports the Initialized flag set at the end of that coroutine, Installed
 * then runs main, and UnInstalling undoes all of it. State is null before installing and after
 * uninstalling, so the public methods need installing to have finished.
 */
using SLua;
using LuaInterface;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;


namespace Framework
{
	public class ScriptModule : Module
	{
        /// <summary>
        /// Cache of LuaFunction wrappers by global name. Only names that resolve are added, and
        /// entries are disposed in UnInstalling.
        /// </summary>
        Dictionary<string, LuaFunction> _funcMap = new Dictionary<string, LuaFunction>();
		/// <summary>
		/// Script bytes keyed by lowercased zip entry path, such as ui/main.lua. The map is filled
		/// once in CoInstalling and read by the loader when scripts come from the asset bundle.
		/// </summary>
		Dictionary<string, byte[]> _scriptsMap;

        private bool Initialized { get; set; }
        /// <summary>
        /// Last stack height already warned about. It starts at 0, the height expected between
        /// frames.
        /// </summary>
        private int ReportedStackTop { get; set; }
		public LuaState State { get; private set; }
		void Update()
		{
			if (Initialized)
			{
				// A changed height means some call left values on the stack. The new height is
				// stored, so the warning repeats only when the height changes again; the message
				// names the type of the value now on top.
				if (LuaDLL.lua_gettop(State.L) != ReportedStackTop)
				{
					ReportedStackTop = LuaDLL.lua_gettop(State.L);
					Debug.LogError(string.Format("Some function not remove temp value({0}) from lua stack. You should fix it.", LuaDLL.luaL_typename(State.L, ReportedStackTop)));
				}
				State.checkRef();
			}
		}
        
        /// <summary>
        /// Decrypts the whole package with the same DES ECB/PKCS7 settings as ScriptHelper.guess,
        /// then reads it as a zip. Entries of size 0 or less are skipped. Names are lowercased, and
        /// when two entries lower to the same name the first is kept and the others only logged.
        /// Any exception is logged and what was collected so far is returned, so a bad package
        /// gives an empty or partial map instead of throwing.
        /// </summary>
        static Dictionary<string,byte[]> GetScriptsMap(byte[] zipBytes)
        {
            Dictionary<string, byte[]> scriptBytesMap = new Dictionary<string, byte[]>();
            try
            {
                MemoryStream mem_stream = new MemoryStream();
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                CryptoStream cs_de = new CryptoStream(mem_stream, des.CreateDecryptor(Setting.KEY, Setting.IV), CryptoStreamMode.Write); // 创建写入流
                cs_de.Write(zipBytes, 0, zipBytes.Length);                            // 写入加密后的字符
                cs_de.FlushFinalBlock();                                    // 写入缓冲区到内存中

                // Writing leaves the stream at its end, so it is rewound before the zip reader
                // starts.
                mem_stream.Seek(0, 0);
                using (ZipInputStream src = new ZipInputStream(mem_stream))
                {
                    ZipEntry fileSrc;
                    while ((fileSrc = src.GetNextEntry()) != null)
                    {
                        if (fileSrc.Size > 0)
                        {
                            byte[] sourceArray = new byte[fileSrc.Size];

                            // Read may return fewer bytes than asked, so this loops until the
                            // entry's full size has been copied.
                            for (int read = 0; read < sourceArray.Length; )
                            {
                                read += src.Read(sourceArray, read, sourceArray.Length - read);
                            }

                            string name = fileSrc.Name.ToLower();
                            if (!scriptBytesMap.ContainsKey(name))
                            {
                                scriptBytesMap.Add(name, sourceArray);
                            }
                            else
                            {
                                UnityEngine.Debug.LogErrorFormat("Framework.ScriptModule.GetScriptsMap:lua script {0} 重复",name);
                            }
                        }
                    }
                    src.Close();
                }
                mem_stream.Close();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }

            return scriptBytesMap;
        }

        /// <summary>
        /// Returns the cached wrapper if there is one; otherwise it asks the state and caches only
        /// non-null results, so a missing name is looked up again on every call.
        /// </summary>
        public LuaFunction GetFunction(string name)
        {
            LuaFunction lf = null;

            if (_funcMap.TryGetValue(name, out lf))
            {
                return lf;
            }
            lf = State.getFunction(name);
            if (lf != null)
            {
                _funcMap.Add(name, lf);
            }
            return lf;
        }

        /// <summary>
        /// Order matters here: the state and its bindings come first, ScriptHelper.reg runs on that
        /// same state, and the loader and Initialized are set only after the package is read, so
        /// IsInstallingDone stays false until the map exists.
        /// </summary>
        IEnumerator CoInstalling()
        {
            State = new LuaState();

            System.IntPtr L = State.L;

            LuaObject.init(L);

            Lua3rdDLL.open(L);

            List<System.Action<System.IntPtr>> list = new List<System.Action<System.IntPtr>>();
			list.AddRange(BindCustom.GetBindList());
			for(int i = 0 ;i< list.Count;i++)
			{
			    list[i](State.L);	
			}

            ScriptHelper.reg(L);

            ResourceHolder holder = Query<ResourceModule>().LoadResourceHolder(Setting.LuaCodeName, false);
            // The coroutine yields the holder before reading its bytes on the following step.
            yield return holder;
            _scriptsMap = GetScriptsMap(holder.As<TextAsset>().bytes);
            holder.Release();

		// Maps a module name to a path in four steps: lowercase it, drop a trailing .lua, turn
		// dots into slashes and append .lua. So UI.Main gives ui/main.lua, and main.lua gives
		// main.lua. From disk, the additive directory is tried before the base one; from the
		// bundle, the map is used. A name found nowhere returns null.
		LuaState.loaderDelegate = (string fn) => {
			string file = fn.ToLower();
			if (file.EndsWith(".lua"))
				file = file.Substring(0, file.Length - 4);
			file = file.Replace('.', '/') + ".lua";

            if (!Driver.Instance.Config._loadLuaFromAssetBundle)
            {
                string filename = Setting.LocalLuaAddtiveDirectory + file;
                if (File.Exists(filename))
                {
                    var bytes = File.ReadAllBytes(filename);
                    if (bytes!=null)
                        return LuaState.CleanUTF8Bom(bytes);
                }
                
				filename = Setting.LocalLuaDirectory + file;
                if (File.Exists(filename))
                {
                    var bytes = File.ReadAllBytes(filename);
                    if (bytes!=null)
                        return LuaState.CleanUTF8Bom(bytes);
                }
			}
			else
			{
				byte[] ret = null;
				if (_scriptsMap.TryGetValue(file, out ret))
					return LuaState.CleanUTF8Bom(ret);
			}

            return null;
        };

        Initialized = true;
        }
        public override bool IsInstallingDone()
        {
            return Initialized;
        }
        public override void Installing()
        {
            StartCoroutine(CoInstalling());
        }

        /// <summary>
        /// Runs the Lua entry script once the state is ready.
        /// </summary>
        public override void Installed()
        {
            DoFile("main");
        }

        /// <summary>
        /// Clears the loader first, disposes the cached functions while the state still exists,
        /// then disposes the state. The module must be installed again before any other call.
        /// </summary>
        public override void UnInstalling()
        {
            LuaState.loaderDelegate = null;
            foreach (var func in _funcMap)
            {
                func.Value.Dispose();
            }
            _funcMap.Clear();

            State.Dispose();
            State = null;

            _scriptsMap = null;

            Initialized = false;
        }

        public void DoString(string text)
        {
            State.doString(text, "[ScriptModule]");
        }

        public void DoFile(string path)
        {
            State.doFile(path);
        }

        public LuaTable NewTable()
        {
            return new LuaTable(State);
        }

        /// <summary>
        /// Returns null when no function has that name. The overloads below differ only in how many
        /// arguments they pass.
        /// </summary>
        public object CallLuaFunction(string name)
        {
            LuaFunction lf = GetFunction(name);
            object ret = null;
            if (lf != null)
            {
                ret = lf.call();
            }
            return ret;
        }

        public object CallLuaFunction(string name, object arg)
        {
            LuaFunction lf = GetFunction(name);
            object ret = null;
            if (lf != null)
            {
                ret = lf.call(arg);
            }
            return ret;
        }

        public object CallLuaFunction(string name, object arg1, object arg2)
        {
            LuaFunction lf = GetFunction(name);
            object ret = null;
            if (lf != null)
            {
                ret = lf.call(arg1, arg2);
            }
            return ret;
        }

        public object CallLuaFunction(string name, object arg1, object arg2, object arg3)
        {
            LuaFunction lf = GetFunction(name);
            object ret = null;
            if (lf != null)
            {
                ret = lf.call(arg1, arg2, arg3);
            }
            return ret;
        }

        public object GetValue(string name)
        {
            return State.getObject(name);
        }
	}
}
