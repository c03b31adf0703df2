// Stand-in of Java.Net: the phone's network interfaces (this machine's), URL connections (through
// the phone's stand-in internet), URI.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Java.Util;

namespace Java.Net
{
    public class NetworkInterface : Java.Lang.Object
    {
        readonly System.Net.NetworkInformation.NetworkInterface nic;

        NetworkInterface(System.Net.NetworkInformation.NetworkInterface nic)
        {
            this.nic = nic;
        }

        public static IEnumeration NetworkInterfaces =>
            new Enumeration(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Select(n => (Java.Lang.Object)new NetworkInterface(n)));

        /// <summary>The hardware address, or null where the interface has none (loopback).</summary>
        public byte[] GetHardwareAddress()
        {
            var bytes = nic.GetPhysicalAddress().GetAddressBytes();
            return bytes.Length == 0 ? null : bytes;
        }

        sealed class Enumeration : IEnumeration
        {
            readonly Queue<Java.Lang.Object> items;

            public Enumeration(IEnumerable<Java.Lang.Object> items)
            {
                this.items = new Queue<Java.Lang.Object>(items);
            }

            public bool HasMoreElements => items.Count > 0;

            public Java.Lang.Object NextElement() => items.Dequeue();
        }
    }

    public class URI : Java.Lang.Object
    {
        readonly string uri;

        public URI(string uri)
        {
            this.uri = uri;
        }

        public override string ToString() => uri;
    }

    public class URL : Java.Lang.Object
    {
        readonly string spec;

        public URL(string spec)
        {
            this.spec = new System.Uri(spec).AbsoluteUri;
        }

        public URLConnection OpenConnection() => new URLConnection(spec);
    }

    public class URLConnection : Java.Lang.Object
    {
        readonly string spec;

        internal URLConnection(string spec)
        {
            this.spec = spec;
        }

        public Stream InputStream
        {
            get
            {
                using var client = new System.Net.Http.HttpClient();
                var response = client.GetAsync(spec).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                    throw new Java.IO.IOException(spec + ": " + (int)response.StatusCode);
                return new MemoryStream(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
            }
        }
    }
}
