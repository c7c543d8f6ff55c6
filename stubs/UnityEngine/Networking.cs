// Stand-in for UnityEngine.Networking and WWWForm (no Unity here): UnityWebRequest does real HTTP with System.Net.Http and reads file:// URLs; its operation is done when the reply is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        // Polled by the frame loop, so isDone turns true (and completed runs) on the main thread.
        protected internal override bool Poll() { return webRequest.isDone; }
    }

    /// <summary>
    /// Nothing happens here, unlike Unity, where Dispose frees the request's native resources.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly string url, method;
        readonly byte[] body;
        volatile bool done;

        internal UnityWebRequest(string url, string method, DownloadHandler downloadHandler, byte[] body)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.body = body;
        }

        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), formData.data);
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        /// <summary>
        /// There is no check for a second call, so each call starts another request, whereas Unity
        /// throws if the request was already sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Engine.Track(operation);
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) ReadFile();
                    else await Send();
                }
                catch (Exception) { Fail(Result.ConnectionError, "Cannot connect to destination host"); }
                done = true;
            });
            return operation;
        }

        void Fail(Result r, string message) { result = r; error = message; }

        void ReadFile()
        {
            downloadHandler.data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring("file://".Length)));
            responseCode = 200;
            result = Result.Success;
        }

        async Task Send()
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null) request.Content = new ByteArrayContent(body);
            // Content-Type goes with the body; a GET has none to carry it.
            foreach (var h in requestHeaders)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using (var response = await client.SendAsync(request))
            {
                responseCode = (long)response.StatusCode;
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                if (responseCode >= 400) Fail(Result.ProtocolError, "HTTP " + responseCode);
                else result = Result.Success;
            }
        }

        public void Dispose() { }
    }

    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string name;

        internal DownloadHandlerAudioClip(string url) { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]); }

        // The clip's length comes from the received file's header; a failed request has no clip.
        public static AudioClip GetContent(UnityWebRequest www)
        {
            if (www.result != UnityWebRequest.Result.Success) throw new InvalidOperationException(www.error);
            var h = (DownloadHandlerAudioClip)www.downloadHandler;
            return AudioClip.FromData(h.name, h.data);
        }
    }

    public static class UnityWebRequestMultimedia
    {
        /// <summary>
        /// audioType is ignored here, while in Unity it picks how the downloaded data is decoded
        /// into a clip.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAudioClip(uri), null);
        }
    }
}
