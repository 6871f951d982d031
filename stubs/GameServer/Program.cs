// Stand-in for the game's web server, written from the game's calls (Cont.Sync, Loading.Start,
// Logs, Cont.WeatherLoad, Cont.DetectCity): a small HTTP server on 127.0.0.1 that answers by path,
// whatever the host name in the request, so the game reaches it through http_proxy and https_proxy.
// An https request (CONNECT) is served over TLS with a certificate for its host, issued by the
// stand-in's own authority, which --cert FILE writes out for the client to trust (SSL_CERT_FILE);
// the sync paths carry the password and are served over TLS only. Accounts, saves and reports are
// kept in memory while it runs.
//   dotnet run --project stubs/GameServer -- PORT [--cert FILE] [--city NAME] [--weather CITY=NAME ...] [--ignore] [--answer TEXT]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

/// <summary>
/// Start reads the options, listens on loopback and accepts connections on a background thread,
/// serving each one on its own background thread. Serve reads one request head; on CONNECT it
/// replies 200, wraps the stream in TLS with a freshly issued certificate for the named host, and
/// reads the inner head. It merges query and body fields, with the body winning, then writes one
/// reply and closes. A sync path over plain HTTP gets 403 with an empty body. Answer, Reports and
/// Configure lock on accounts, which guards the shared tables.
/// </summary>
public static class GameServer
{
    class Account { public string pass; public int num; public string[] saves = { "", "", "" }; }

    static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    static readonly Dictionary<int, (string log, string save, string lang, List<string> comments)> reports = new Dictionary<int, (string, string, string, List<string>)>();
    static readonly Dictionary<string, string> weather = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    static readonly Random random = new Random();
    static string city = "", answer = "";
    static bool ignore;
    static readonly ECDsa authorityKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
    /// <summary>The stand-in's certificate authority: a client that trusts it reaches the server over TLS.</summary>
    public static readonly X509Certificate2 Authority = Issue("Game server stand-in", null);

    public static void Main(string[] args)
    {
        var listener = Start(args);
        Console.WriteLine("game server stand-in on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts listening (port 0 takes a free one) and serves in the background.</summary>
    public static TcpListener Start(string[] args)
    {
        Options(args.Skip(1).ToArray());
        var listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 0);
        listener.Start();
        new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (Stream plain = client.GetStream())
        {
            Stream s = plain;
            string head = ReadHead(s);
            string[] first = head.Split("\r\n")[0].Split(' ');
            if (first.Length < 2) return;
            bool tls = first[0] == "CONNECT";
            if (tls)
            {
                s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                var secure = new SslStream(plain);
                secure.AuthenticateAsServer(Issue(first[1].Split(':')[0], Authority));
                s = secure;
                first = (head = ReadHead(s)).Split("\r\n")[0].Split(' ');
                if (first.Length < 2) return;
            }
            int length = head.Split("\r\n").Where(h => h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)).Select(h => int.Parse(h.Substring(15).Trim())).FirstOrDefault();
            byte[] body = new byte[length];
            for (int read = 0; read < length;) { int n = s.Read(body, read, length - read); if (n <= 0) break; read += n; }
            string target = first[1];
            if (!target.StartsWith("/") && Uri.TryCreate(target, UriKind.Absolute, out Uri u)) target = u.PathAndQuery;
            string path = target.Split('?')[0];
            var form = Parse(target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : "");
            foreach (var kv in Parse(Encoding.UTF8.GetString(body))) form[kv.Key] = kv.Value;
            string reply;
            lock (accounts) reply = tls || !path.StartsWith("/simulator/sync/") ? Answer(path, form) : null;
            Console.WriteLine((tls ? "https " : "") + first[0] + " " + path + " " + string.Join(" ", form.Where(kv => kv.Key != "save" && kv.Key != "s1").Select(kv => kv.Key + "=" + Short(kv.Value))) + " -> " + Short(reply ?? "403 Forbidden"));
            byte[] data = Encoding.UTF8.GetBytes(reply ?? "");
            byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + (reply == null ? "403 Forbidden" : "200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(header); s.Write(data);
        }
    }

    /// <summary>A certificate for the host name, issued by the authority (or, with none, self-signed as one).</summary>
    static X509Certificate2 Issue(string host, X509Certificate2 authority)
    {
        ECDsa key = authority == null ? authorityKey : ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(authority == null, false, 0, true));
        if (authority == null) return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        using (X509Certificate2 issued = request.Create(authority, DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30), Guid.NewGuid().ToByteArray()))
            return issued.CopyWithPrivateKey(key);
    }

    static string Short(string v) => v.Length > 60 ? v.Substring(0, 60) + "..." : v;

    static string ReadHead(Stream s)
    {
        var sb = new StringBuilder();
        int b;
        while (!sb.ToString().EndsWith("\r\n\r\n") && (b = s.ReadByte()) >= 0) sb.Append((char)b);
        return sb.ToString();
    }

    static Dictionary<string, string> Parse(string query)
    {
        var d = new Dictionary<string, string>();
        foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
            d[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
        }
        return d;
    }

    static string Get(Dictionary<string, string> f, string k) => f.TryGetValue(k, out string v) ? v : "";

    static string Answer(string path, Dictionary<string, string> f)
    {
        string log = Get(f, "log");
        accounts.TryGetValue(log, out Account a);
        bool signedIn = a != null && a.pass == Get(f, "pass");
        switch (path)
        {
            case "/simulator/sync/reg.php":
                if (log == "" || a != null) return "userexists";
                accounts[log] = new Account { pass = random.Next(100000, 999999).ToString() };
                return accounts[log].pass;
            case "/simulator/sync/getNum.php": return signedIn ? a.num.ToString() : "logerror";
            case "/simulator/sync/chpass.php":
                if (!signedIn || Get(f, "npass") == "") return "logerror";
                a.pass = Get(f, "npass");
                return a.pass;
            case "/simulator/sync/set.php":
                if (!signedIn) return "logerror";
                a.saves = new[] { Get(f, "s1"), Get(f, "s2"), Get(f, "s3") };
                return (++a.num).ToString();
            case "/simulator/sync/get1.php": return signedIn ? a.saves[0] : "logerror";
            case "/simulator/sync/get2.php": return signedIn ? a.saves[1] : "logerror";
            case "/simulator/sync/get3.php": return signedIn ? a.saves[2] : "logerror";
            case "/simulator/report/reg.php":
                int id = reports.Count + 1;
                reports[id] = (log, Get(f, "save"), Get(f, "l"), new List<string>());
                return id + ";" + (ignore ? "ignorebug" : "") + ";" + answer;
            case "/simulator/report/addComments.php":
                if (!int.TryParse(Get(f, "id"), out int rid) || !reports.ContainsKey(rid)) return "commentserror";
                reports[rid].comments.Add(Get(f, "comments"));
                return "ok";
            case "/simulator/weather/weather.php": return weather.TryGetValue(Get(f, "city"), out string w) ? w : "Clear";
            case "/json": return "{\"city\":\"" + city + "\"}";
        }
        return "";
    }

    /// <summary>The reports received: error log, save and comments, for the tests that read them.</summary>
    public static IEnumerable<(int id, string log, string save, string lang, List<string> comments)> Reports
    {
        get { lock (accounts) return reports.Select(kv => (kv.Key, kv.Value.log, kv.Value.save, kv.Value.lang, kv.Value.comments)).ToList(); }
    }

    /// <summary>Changes the answers in a running server (tests).</summary>
    public static void Configure(string[] args) { lock (accounts) { weather.Clear(); city = ""; answer = ""; ignore = false; Options(args); } }
    static void Options(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--city") city = args[++i];
            else if (args[i] == "--cert") File.WriteAllText(args[++i], Authority.ExportCertificatePem());
            else if (args[i] == "--answer") answer = args[++i];
            else if (args[i] == "--ignore") ignore = true;
            else if (args[i] == "--weather") { string[] kv = args[++i].Split('='); weather[kv[0]] = kv[1]; }
        }
    }
}
