// Stand-in for the game's version server (https://versions.example/), which NoticeScreen asks for the latest version.
// Its addresses are served from a folder on this machine: the environment variable PROGRAM_VERSIONS, else the folder
// "versions" in Application.persistentDataPath; https://versions.example/raw/latest is the file raw/latest there.
// A missing file answers as a server's 404 does (a WebException).
using System;
using System.IO;
using System.Net;
using UnityEngine;

public class VersionServer : IWebRequestCreate
{
    static bool registered;

    public static string Folder
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("PROGRAM_VERSIONS");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Application.persistentDataPath, "versions") : dir;
        }
    }

    public static void Register()
    {
        if (!registered) registered = WebRequest.RegisterPrefix("https://versions.example/", new VersionServer());
    }

    public WebRequest Create(Uri uri) => new Request(uri);

    class Request : WebRequest
    {
        readonly Uri uri;
        public Request(Uri uri) { this.uri = uri; }
        public override Uri RequestUri => uri;
        public override string Method { get; set; } = "GET";
        public override WebHeaderCollection Headers { get; set; } = new WebHeaderCollection();
        public override ICredentials Credentials { get; set; }
        public override IWebProxy Proxy { get; set; }
        public override int Timeout { get; set; } = 100000;
        public override string ContentType { get; set; }
        public override long ContentLength { get; set; }
        public override bool PreAuthenticate { get; set; }
        public override bool UseDefaultCredentials { get; set; }

        public override WebResponse GetResponse()
        {
            string file = Path.Combine(Folder, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')));
            if (!File.Exists(file)) throw new WebException("The remote server returned an error: (404) Not Found.", WebExceptionStatus.ProtocolError);
            return new Response(uri, File.ReadAllBytes(file));
        }
    }

    class Response : WebResponse
    {
        readonly Uri uri;
        readonly byte[] body;
        public Response(Uri uri, byte[] body) { this.uri = uri; this.body = body; }
        public override Uri ResponseUri => uri;
        public override long ContentLength { get => body.Length; set { } }
        public override string ContentType { get => "text/plain"; set { } }
        public override WebHeaderCollection Headers { get; } = new WebHeaderCollection();
        public override Stream GetResponseStream() => new MemoryStream(body, false);
    }
}
