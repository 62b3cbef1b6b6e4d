// Stand-in for the game's web server at SaveInServer.SiteAddress (insertRecord.aspx,
// getRecords.aspx), served on this machine: it keeps what is posted in memory, answers getRecords
// with what was stored for that action, and hands out, once each, the awards it was given.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class GameServer : IDisposable
{
    private readonly object gate = new object();
    private readonly Func<string, string> encrypt;
    private readonly Func<string, string> decrypt;
    private readonly Queue<string> awards;
    private readonly List<(string Action, string Data, string PV)> records = new List<(string Action, string Data, string PV)>();
    private readonly string basePath;
    private HttpListener listener;

    /// <summary>
    /// prefix is the client's SiteAddress (e.g. "http://localhost:1202/"); encrypt and decrypt are
    /// the game's Encryptor ones; awards are "id;amount;desc" lines. Without decrypt, stored data
    /// goes back into a getRecords answer as it was posted.
    /// </summary>
    public GameServer(string prefix, Func<string, string> encrypt, IEnumerable<string> awards = null, Func<string, string> decrypt = null)
    {
        if (prefix == null)
        {
            throw new ArgumentNullException(nameof(prefix));
        }
        if (encrypt == null)
        {
            throw new ArgumentNullException(nameof(encrypt));
        }
        Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
        Uri uri = new Uri(Prefix);
        basePath = uri.AbsolutePath;
        this.encrypt = encrypt;
        this.decrypt = decrypt ?? (s => s);
        this.awards = new Queue<string>(awards ?? new string[0]);
    }

    public string Prefix { get; }

    /// <summary>
    /// What was posted to insertRecord.aspx, in order (a copy).
    /// </summary>
    public IReadOnlyList<(string Action, string Data, string PV)> Records
    {
        get
        {
            lock (gate)
            {
                return records.ToArray();
            }
        }
    }

    public void Start()
    {
        lock (gate)
        {
            if (listener != null)
            {
                return;
            }
            listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            HttpListener current = listener;
            Task.Run(() => Serve(current));
        }
    }

    public void Stop()
    {
        HttpListener current;
        lock (gate)
        {
            current = listener;
            listener = null;
        }
        if (current != null)
        {
            current.Close();
        }
    }

    public void Dispose()
    {
        Stop();
    }

    private async Task Serve(HttpListener current)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await current.GetContextAsync();
            }
            catch (Exception)
            {
                // The listener was closed by Stop.
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        try
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            bool isPost = request.HttpMethod == "POST";
            int status = 200;
            string body;
            if (isPost && string.Equals(path, basePath + "insertRecord.aspx", StringComparison.OrdinalIgnoreCase))
            {
                NameValueCollection form = ReadForm(request);
                lock (gate)
                {
                    records.Add((form["action"] ?? "", form["data"] ?? "", form["PV"] ?? ""));
                }
                body = "OK";
            }
            else if ((isPost || request.HttpMethod == "GET")
                && string.Equals(path, basePath + "getRecords.aspx", StringComparison.OrdinalIgnoreCase))
            {
                string action = HttpUtility.ParseQueryString(request.Url.Query)["Action"] ?? "";
                body = action == "Award" ? NextAward() : RecordsOf(action);
            }
            else
            {
                status = 404;
                body = "";
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
            // The client went away or the server was stopped while answering.
            context.Response.Abort();
        }
    }

    private static NameValueCollection ReadForm(HttpListenerRequest request)
    {
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        return HttpUtility.ParseQueryString(body, Encoding.UTF8);
    }

    private string NextAward()
    {
        lock (gate)
        {
            return awards.Count == 0 ? "" : encrypt(awards.Dequeue());
        }
    }

    private string RecordsOf(string action)
    {
        List<string> found = new List<string>();
        lock (gate)
        {
            foreach ((string Action, string Data, string PV) record in records)
            {
                if (record.Action == action)
                {
                    found.Add(decrypt(record.Data));
                }
            }
        }
        return found.Count == 0 ? "" : encrypt(string.Join("\n", found));
    }
}
