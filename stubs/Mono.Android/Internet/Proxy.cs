// Stand-in of the phone's way out to the internet: an HTTP proxy on 127.0.0.1 (ephemeral port)
// that answers every request itself. CONNECT is answered by terminating TLS here with a
// certificate for the asked host, signed by the phone's local CA. The CA is made once per data
// folder (kept there) and trusted in the CurrentUser Root store while the proxy runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace StandIn
{
    sealed class Proxy : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly ConcurrentDictionary<string, X509Certificate2> leaves = new ConcurrentDictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
        readonly Func<Phone.Request, int> answer;
        readonly X509Certificate2 ca;
        readonly X509Certificate2 trusted;

        public Proxy(string caFile, Func<Phone.Request, int> answer)
        {
            this.answer = answer;
            ca = File.Exists(caFile) ? X509CertificateLoader.LoadPkcs12FromFile(caFile, null) : MakeCa(caFile);
            trusted = X509CertificateLoader.LoadCertificate(ca.RawData);
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(trusted);
            }
            listener.Start();
            _ = Accept();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Dispose()
        {
            listener.Stop();
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(trusted);
            }
        }

        // Each CA has a name of its own: several phones (test runs) may trust theirs at once, and the
        // chain is built by the issuer's name.
        static X509Certificate2 MakeCa(string file)
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=AlvaVel stand-in internet CA " + Guid.NewGuid().ToString("N"), key, HashAlgorithmName.SHA256);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
            using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(20));
            File.WriteAllBytes(file, made.Export(X509ContentType.Pfx));
            return X509CertificateLoader.LoadPkcs12FromFile(file, null);
        }

        X509Certificate2 Leaf(string host)
        {
            var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName(host);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            byte[] serial = RandomNumberGenerator.GetBytes(16);
            serial[0] &= 0x7f;
            using var cert = request.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), serial);
            return cert.CopyWithPrivateKey(key);
        }

        async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // stopped
                _ = Task.Run(() => Serve(client));
            }
        }

        // One request a connection (answered with Connection: close).
        async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    List<string> head = await ReadHead(stream);
                    string[] line = head?[0].Split(' ');
                    if (line == null || line.Length != 3)
                        return;
                    string scheme = "http";
                    if (line[0] == "CONNECT")
                    {
                        string host = line[1].Substring(0, line[1].LastIndexOf(':'));
                        await Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                        var tls = new SslStream(stream);
                        await tls.AuthenticateAsServerAsync(new SslServerAuthenticationOptions { ServerCertificate = leaves.GetOrAdd(host, Leaf) });
                        stream = tls;
                        scheme = "https";
                        head = await ReadHead(stream);
                        line = head?[0].Split(' ');
                        if (line == null || line.Length != 3)
                            return;
                    }
                    var request = new Phone.Request { Method = line[0] };
                    foreach (string header in head.GetRange(1, head.Count - 1))
                    {
                        int colon = header.IndexOf(':');
                        string name = header.Substring(0, colon), value = header.Substring(colon + 1).Trim();
                        request.Headers[name] = request.Headers.TryGetValue(name, out string had) ? had + ", " + value : value;
                    }
                    request.Uri = new Uri(line[1].StartsWith("/") ? scheme + "://" + request.Headers["Host"] + line[1] : line[1]);
                    if (request.Headers.GetValueOrDefault("Expect") == "100-continue")
                        await Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    request.Body = await ReadBody(stream, request.Headers);
                    request.Status = answer(request);
                    await Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 " + request.Status + " " + (HttpStatusCode)request.Status
                        + "\r\nContent-Length: " + request.Reply.Length + "\r\nConnection: close\r\n\r\n"));
                    await Write(stream, request.Reply);
                }
                catch (Exception)
                {
                    // a broken request, a refused handshake or a client gone away: drop the connection
                }
            }
        }

        static async Task Write(Stream stream, byte[] bytes)
        {
            await stream.WriteAsync(bytes);
            await stream.FlushAsync();
        }

        static async Task<List<string>> ReadHead(Stream stream)
        {
            var lines = new List<string>();
            for (string line = await ReadLine(stream); !string.IsNullOrEmpty(line); line = await ReadLine(stream))
                lines.Add(line);
            return lines.Count > 0 ? lines : null;
        }

        static async Task<string> ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            var one = new byte[1];
            while (await stream.ReadAsync(one) == 1 && one[0] != '\n')
                bytes.Add(one[0]);
            return Encoding.Latin1.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        static async Task<byte[]> ReadBody(Stream stream, Dictionary<string, string> headers)
        {
            var body = new MemoryStream();
            if (headers.TryGetValue("Content-Length", out string length))
                body.Write(await ReadExactly(stream, int.Parse(length)));
            else if (headers.GetValueOrDefault("Transfer-Encoding") == "chunked")
            {
                for (int size; (size = Convert.ToInt32((await ReadLine(stream)).Split(';')[0], 16)) > 0; await ReadLine(stream))
                    body.Write(await ReadExactly(stream, size));
                while ((await ReadLine(stream)).Length > 0) { } // trailer
            }
            return body.ToArray();
        }

        static async Task<byte[]> ReadExactly(Stream stream, int count)
        {
            var bytes = new byte[count];
            await stream.ReadExactlyAsync(bytes);
            return bytes;
        }
    }
}
