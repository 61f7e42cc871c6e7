// Stands in for Unity's UnityWebRequest (UnityEngine.Networking): GET and form POST over HttpClient, in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient s_http = new HttpClient();
        private readonly string m_url;
        private readonly HttpContent m_form;
        private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation m_operation;

        private UnityWebRequest(string url, HttpContent form)
        {
            m_url = url;
            m_form = form;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, null);
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(uri, new FormUrlEncodedContent(formFields));
        }

        private int m_frame;

        public DownloadHandler downloadHandler { get; private set; }

        public string error { get; private set; }

        /// <summary>As in Unity, a request is seen done at the earliest in the frame after it was sent.</summary>
        public bool isDone
        {
            get { return m_operation != null && m_operation.isDone && Time.frameCount > m_frame; }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unlike Unity, which throws InvalidOperationException when a request is sent twice, a
            // second call here starts another request.
            m_operation = new UnityWebRequestAsyncOperation();
            m_frame = Time.frameCount;
            var request = m_form == null ? s_http.GetAsync(m_url, m_cancel.Token) : s_http.PostAsync(m_url, m_form, m_cancel.Token);
            request.ContinueWith(t =>
            {
                try
                {
                    var response = t.Result;
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    // Failures, cancellation included, give the .NET exception message here, where
                    // Unity uses its own strings such as "Request aborted".
                    error = (e.InnerException ?? e).Message;
                }
                m_operation.progress = 1;
                m_operation.isDone = true;
            });
            return m_operation;
        }

        /// <summary>Aborts a request still running and, as in Unity, disposes its download handler.</summary>
        public void Dispose()
        {
            m_cancel.Cancel();
            downloadHandler.Dispose();
        }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public partial class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }

        /// <summary>Drops what was downloaded.</summary>
        public void Dispose()
        {
            data = null;
        }

        public string text
        {
            // Always UTF-8 here; Unity decodes with the response's Content-Type charset when one
            // is given.
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }
}
