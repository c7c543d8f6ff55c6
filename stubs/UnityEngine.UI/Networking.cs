// Stand-in for UnityEngine.Networking and WWWForm (no Unity here): UnityWebRequest does real HTTP with System.Net.Http and reads file:// URLs; its operation is done when the reply is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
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

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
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

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        static readonly HttpClient client = new HttpClient();

        readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        volatile bool done;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData.data) { contentType = formData.headers["Content-Type"] };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Engine.Track(operation);
            result = Result.InProgress;
            var token = cancel.Token;
            Task.Run(async () =>
            {
                try
                {
                    if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile();
                    else await Send(token);
                }
                catch (Exception e) when (!(e is OperationCanceledException))
                {
                    Fail(Result.ConnectionError, e is HttpRequestException h && h.InnerException is System.Net.Sockets.SocketException s
                        && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                        ? "Cannot resolve destination host" : "Cannot connect to destination host");
                }
                catch (OperationCanceledException) { Fail(Result.ConnectionError, "Request aborted"); }
                done = true;
            });
            return operation;
        }

        void Fail(Result r, string message) { result = r; error = message; }

        void ReadFile()
        {
            var path = Uri.UnescapeDataString(url.Substring("file://".Length));
            if (!File.Exists(path)) { Fail(Result.ConnectionError, "Cannot connect to destination host"); return; }
            downloadHandler?.Receive(File.ReadAllBytes(path), null);
            responseCode = 200;
            result = Result.Success;
        }

        async Task Send(CancellationToken token)
        {
            var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                if (uploadHandler.contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            foreach (var h in requestHeaders)
            {
                if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                // Content headers (Content-Type) only go with a body; a GET has none to carry them.
                if (request.Content == null) continue;
                request.Content.Headers.Remove(h.Key);
                request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            using (var response = await client.SendAsync(request, token))
            {
                var bytes = await response.Content.ReadAsByteArrayAsync(token);
                responseCode = (long)response.StatusCode;
                downloadHandler?.Receive(bytes, response.Content.Headers.ContentType);
                if (responseCode >= 400)
                    Fail(Result.ProtocolError, "HTTP/" + response.Version.ToString(2) + " " + responseCode + " " + response.ReasonPhrase);
                else result = Result.Success;
            }
        }

        public void Dispose() { if (!done) cancel.Cancel(); }
    }

    public abstract class DownloadHandler
    {
        byte[] m_Data = new byte[0];
        Encoding m_Encoding = Encoding.UTF8;

        public byte[] data { get { return m_Data; } }

        public string text
        {
            get
            {
                var s = m_Encoding.GetString(m_Data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        internal void Receive(byte[] bytes, MediaTypeHeaderValue contentType)
        {
            m_Data = bytes ?? new byte[0];
            try { if (contentType?.CharSet != null) m_Encoding = Encoding.GetEncoding(contentType.CharSet.Trim('"')); }
            catch (ArgumentException) { }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string name;
        AudioClip clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            name = Path.GetFileNameWithoutExtension((url ?? "").Split('?')[0]);
        }

        // The clip's length comes from the received file's header (WAV, MP3 or Ogg).
        public AudioClip audioClip
        {
            get
            {
                if (clip == null && data.Length > 0) clip = AudioClip.FromData(name, data);
                return clip;
            }
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            // Unity's checks: a finished request that did not fail, with this kind of handler.
            if (!www.isDone) throw new InvalidOperationException("Cannot get content from an unfinished UnityWebRequest object");
            if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
                throw new InvalidOperationException(www.error);
            var h = www.downloadHandler as DownloadHandlerAudioClip;
            if (h == null) throw new InvalidOperationException("Cannot get content from an unsupported DownloadHandler");
            return h.audioClip;
        }
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }
}
