using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Framework
{
    /// <summary>
    /// HTTP for the Lua side: Lua's coroutine.get/post (ScriptHelper) and HTTPTool run their
    /// requests as coroutines of this module. A timeout of 0 or less waits without limit.
    /// </summary>
    public class NetModule : Module
    {
        /// <summary>callback(true, response text), or (false, the error) on failure or timeout.</summary>
        public void Get(string url, float timeout, bool isWebRequest, Action<bool, string> callback)
        {
            if (isWebRequest)
            {
                Request(UnityWebRequest.Get(url), timeout, callback);
            }
            else
            {
                Request(new WWW(url), timeout, callback);
            }
        }

        /// <summary>Posts data as form fields; callback as for Get.</summary>
        public void Post(string url, float timeout, Dictionary<string, string> data, bool isWebRequest, Action<bool, string> callback)
        {
            if (isWebRequest)
            {
                Request(UnityWebRequest.Post(url, data), timeout, callback);
                return;
            }
            WWWForm form = new WWWForm();
            foreach (var pair in data)
            {
                form.AddField(pair.Key, pair.Value);
            }
            Request(new WWW(url, form), timeout, callback);
        }

        private void Request(UnityWebRequest request, float timeout, Action<bool, string> callback)
        {
            request.SendWebRequest();
            Wait(() => request.isDone, timeout, done =>
            {
                string error = done ? request.error : "timeout";
                string text = error ?? request.downloadHandler.text;
                request.Dispose();
                callback(error == null, text);
            });
        }

        private void Request(WWW www, float timeout, Action<bool, string> callback)
        {
            Wait(() => www.isDone, timeout, done =>
            {
                string error = done ? www.error : "timeout";
                callback(string.IsNullOrEmpty(error), string.IsNullOrEmpty(error) ? www.text : error);
                www.Dispose();
            });
        }

        /// <summary>Calls done(true) once isDone holds, or done(false) when the timeout passes first.</summary>
        public void Wait(Func<bool> isDone, float timeout, Action<bool> done)
        {
            StartCoroutine(CoWait(isDone, timeout, done));
        }

        private IEnumerator CoWait(Func<bool> isDone, float timeout, Action<bool> done)
        {
            float end = Time.realtimeSinceStartup + timeout;
            while (!isDone() && (timeout <= 0 || Time.realtimeSinceStartup < end))
            {
                yield return null;
            }
            done(isDone());
        }
    }
}
