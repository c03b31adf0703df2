// Stand-in of the internet the app talks to. At boot every HttpClient, WebRequest and WebClient
// is sent through Proxy (127.0.0.1); the servers behind it are played here, chosen by host and
// path. Nothing leaves the machine: whatever is not served below is answered 404.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace StandIn
{
    public static partial class Phone
    {
        /// <summary>Serves the files of folder as the internet's feeds and downloads (the shell's serve FOLDER).</summary>
        public static void Serve(string folder) => Internet.Folder = Path.GetFullPath(folder);

        public static class Internet
        {
            /// <summary>Every request that reached the stand-in internet since boot, in order.</summary>
            public static readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();

            /// <summary>The Service Bus queue/topic and Notification Hub messages among them, in order.</summary>
            public static readonly ConcurrentQueue<Request> Messages = new ConcurrentQueue<Request>();

            internal static string Folder;
            static Proxy proxy;

            internal static void Start()
            {
                Stop();
                Requests.Clear();
                Messages.Clear();
                Folder = null;
                proxy = new Proxy(Path.Combine(DataFolder, "internet-ca.pfx"), Answer);
                HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + proxy.Port);
            }

            // The proxy setting stays on the closed port, so a late request fails instead of going out.
            internal static void Stop()
            {
                proxy?.Dispose();
                proxy = null;
            }

            static int Answer(Request r)
            {
                Requests.Enqueue(r);
                string path = r.Uri.AbsolutePath;
                if (r.Uri.Host == "amazon.com" || r.Uri.Host.EndsWith(".amazon.com") || path.Contains("/AppSender/AMC/"))
                    return 403; // licence file and sign-in: always refused
                if (path.TrimEnd('/').EndsWith("/messages"))
                {
                    Messages.Enqueue(r);
                    return 201;
                }
                if (path.Contains("/AppSender/"))
                    return 200; // uploads and reports
                string file = Find(r.Uri.AbsoluteUri, path);
                if (file == null)
                    return 404;
                r.Reply = File.ReadAllBytes(file);
                return 200;
            }

            // urls.txt in the folder maps a URL (or its ending) to a file: "URL-or-suffix filename" a line.
            static string Find(string url, string path)
            {
                string folder = Folder;
                if (folder == null)
                    return null;
                string map = Path.Combine(folder, "urls.txt");
                string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
                if (File.Exists(map))
                    foreach (string line in File.ReadAllLines(map))
                    {
                        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2 && url.EndsWith(parts[0]))
                        {
                            name = parts[1];
                            break;
                        }
                    }
                string file = Path.Combine(folder, Path.GetFileName(name));
                return name.Length > 0 && File.Exists(file) ? file : null;
            }
        }

        /// <summary>One request as the stand-in internet received it.</summary>
        public sealed class Request
        {
            public string Method { get; internal set; }
            public Uri Uri { get; internal set; }
            public string Host => Uri.Host;
            public string PathAndQuery => Uri.PathAndQuery;
            /// <summary>Request and content headers by name (any case); repeated ones joined by ", ".</summary>
            public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string ContentType => Headers.GetValueOrDefault("Content-Type");
            public byte[] Body { get; internal set; }
            public string Text => Encoding.UTF8.GetString(Body);
            public int Status { get; internal set; }
            internal byte[] Reply = Array.Empty<byte>();
        }
    }
}
