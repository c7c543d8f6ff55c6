// Stand-in for the game's ajax server (not to be had here): an HttpListener on 127.0.0.1 answering XWTools' form posts as XWTools reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    // Serves the paths it is given: a form post there is answered with ret 0 and the posted fields
    // echoed (msg_id among them, as a number). A post to any other path is refused with ret 1.
    public sealed class AjaxServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly HashSet<string> paths;

        public AjaxServer(params string[] servedPaths)
        {
            paths = new HashSet<string>(servedPaths);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // What XWTools.setAjaxServerUrl takes; myAjax appends the path.
        public string url { get; }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var reply = new Dictionary<string, object>();
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                    string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                    reply[key] = key == "msg_id" && int.TryParse(value, out int id) ? id : value;
                }
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                if (paths.Contains(path)) reply["ret"] = 0;
                else { reply["ret"] = 1; reply["errmsg"] = "unknown request: " + path; }
                byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }
}
