/*
 * Every request method builds a WWW, or a UnityWebRequest for the WebRequest_ pair, and waits on
 * it through NetModule.Wait with the caller's timeout. The wait's done flag tells a finished
 * request from a timed-out one, and each method turns that into its own reply type. Load and Ok
 * are shared by the WWW methods: Load maps a timeout to a null WWW, and Ok then treats that the
 * same as a request error. Net must find a running NetModule, or the call throws.
 */
using System;
using System.Runtime.InteropServices;
using Framework;
using LuaInterface;
using SLua;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// HTTP requests for Lua, run as coroutines of NetModule. Timeouts are in seconds (0 or less: no
/// limit). A callback gets the reply, or null (false) on an error or a timeout.
/// </summary>
public class HTTPTool
{
    public static void GetTexture(string url, Action<Texture> callback, float timeout)
    {
        // Ok is false for the null WWW a timeout gives, so an error and a timeout both reach the
        // callback as null.
        Load(new WWW(url), timeout, www => callback(Ok(www) ? www.texture : null));
    }

    public static void GetSprite(string url, Action<Sprite> callback, float timeout)
    {
        Load(new WWW(url), timeout, www =>
        {
            Texture2D texture = Ok(www) ? www.texture : null;
            // The sprite covers the whole texture with its pivot at the centre; a 256x128 texture
            // gives Rect(0, 0, 256, 128) and pivot (0.5, 0.5).
            callback(texture == null ? null : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        });
    }

    public static void GetText(string url, Action<string> callback, float timeout)
    {
        Load(new WWW(url), timeout, www => callback(Ok(www) ? www.text : null));
    }

    public static void GetBytes(string url, Action<byte[]> callback, float timeout)
    {
        Load(new WWW(url), timeout, www => callback(Ok(www) ? www.bytes : null));
    }

    /// <summary>Posts the table's pairs as form fields; callback(true) when the server answered.</summary>
    public static void Post(string url, LuaTable table, Action<bool> callback, float timeout)
    {
        Load(new WWW(url, Form(table)), timeout, www => callback(Ok(www)));
    }

    public static void PostLuaTableWaitRespString(string url, LuaTable table, Action<string> callback, float timeout)
    {
        Load(new WWW(url, Form(table)), timeout, www => callback(Ok(www) ? www.text : null));
    }

    public static void PostBinaryDataWaitRespBytes(string url, string name, byte[] data, Action<byte[]> callback, float timeout)
    {
        WWWForm form = new WWWForm();
        form.AddBinaryData(name, data, null, null);
        Load(new WWW(url, form), timeout, www => callback(Ok(www) ? www.bytes : null));
    }

    /// <summary>Posts length bytes at buffer as the file field name; callback(reply as a Lua string, its length), or (nil, 0).</summary>
    public static void PostProtoBufferWaitRespProtoBuffer(string url, string name, IntPtr buffer, int length, LuaFunction callback, float timeout)
    {
        byte[] data = new byte[length];
        // The native bytes are copied into a managed array before the form is built; a length of 0
        // sends an empty field.
        Marshal.Copy(buffer, data, 0, length);
        WWWForm form = new WWWForm();
        form.AddBinaryData(name, data, null, null);
        Load(new WWW(url, form), timeout, www =>
        {
            byte[] reply = Ok(www) ? www.bytes : null;
            IntPtr L = callback.L;
            // top is the stack slot pushTry returns; the reply and its length are pushed above it
            // as the two arguments pcall passes on.
            int top = LuaObject.pushTry(L);
            if (reply != null)
            {
                LuaDLL.lua_pushlstring(L, reply, reply.Length);
            }
            else
            {
                LuaDLL.lua_pushstring(L, null);
            }
            LuaObject.pushValue(L, reply == null ? 0 : reply.Length);
            bool ret = callback.pcall(2, top);
            // The slot at top is removed whether or not the call succeeded.
            LuaDLL.lua_remove(L, top);
            if (ret)
            {
                // Only after a successful call is the stack cut back to top - 1, the height it had
                // before pushTry.
                LuaState.get(L).topObjects(top - 1);
            }
        });
    }

    public static void PostBinaryData(string url, string fieldName, byte[] data, string fileName, string mimeType, Action<bool> callback, float timeout)
    {
        WWWForm form = new WWWForm();
        form.AddBinaryData(fieldName, data, fileName, mimeType);
        Load(new WWW(url, form), timeout, www => callback(Ok(www)));
    }

    /// <summary>callback(the finished WWW, which may hold an error), or null on a timeout.</summary>
    public static void CountDown(string url, Action<WWW> callback, float timeout)
    {
        CountDown(url, new WWW(url), callback, timeout);
    }

    public static void CountDown(string url, WWW www, Action<WWW> callback, float timeout)
    {
        Load(www, timeout, callback);
    }

    /// <summary>The url with the current time as a query argument, so no cache answers for the server.</summary>
    public static string GetURL(string url)
    {
        return url + (url.Contains("?") ? "&" : "?") + "t=" + DateTime.UtcNow.Ticks;
    }

    public static WWW GetWWW(string url, WWWForm form)
    {
        return form == null ? new WWW(url) : new WWW(url, form);
    }

    public static void WebRequest_GetBytes(string url, Action<byte[]> callback, float timeout)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.SendWebRequest();
        Net().Wait(() => request.isDone, timeout, done =>
        {
            // Data is taken only when the request finished in time without an error; the request
            // is disposed before the callback on both paths.
            byte[] data = done && request.error == null ? request.downloadHandler.data : null;
            request.Dispose();
            callback(data);
        });
    }

    public static void WebRequest_GetText(string url, Action<string> callback, float timeout)
    {
        // A null from the byte request stays null; anything else is decoded as UTF-8.
        WebRequest_GetBytes(url, bytes => callback(bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes)), timeout);
    }

    private static NetModule Net()
    {
        NetModule net = Driver.Query<NetModule>();
        if (net == null)
        {
            // By the time this throws, the caller has already created or sent its request, and its
            // callback is never called.
            throw new InvalidOperationException("HTTPTool: NetModule not running");
        }
        return net;
    }

    // callback(www) once it is done, or callback(null) on a timeout.
    private static void Load(WWW www, float timeout, Action<WWW> callback)
    {
        Net().Wait(() => www.isDone, timeout, done => callback(done ? www : null));
    }

    private static bool Ok(WWW www)
    {
        // A null or empty error string counts as success; the null WWW of a timeout counts as
        // failure.
        return www != null && string.IsNullOrEmpty(www.error);
    }

    private static WWWForm Form(LuaTable table)
    {
        WWWForm form = new WWWForm();
        foreach (LuaTable.TablePair pair in table)
        {
            // Keys and values become form text through ToString, so a numeric key 1 is sent as the
            // field "1".
            form.AddField(pair.key.ToString(), pair.value.ToString());
        }
        return form;
    }
}
