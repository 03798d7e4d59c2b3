// Stand-in for PHC's REST API (the PHC ERP's web service), which cannot be had here: an HTTP
// server on 127.0.0.1 with the paths the portal calls. GET api/<records> lists them, POST adds one
// (409 when its stamp exists), PUT replaces the one with the stamp in the body (404 when none).
// Basic authentication against the login and password given (401 otherwise). The records live in
// a JSON file, one array per path, loaded at start and written after each change.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace PhcApiStandIn;

public sealed class PhcApiServer : IDisposable
{
    /// <summary>The record paths and the stamp that keys their records (none: read only).</summary>
    static readonly Dictionary<string, string?> Stamps = new(StringComparer.OrdinalIgnoreCase)
    {
        ["AbsenceType"] = null, ["Employee"] = null, ["OverTime"] = "hsstamp", ["Vacations"] = "fpstamp", ["Absence"] = "hsstamp",
    };

    readonly HttpListener _listener = new();
    readonly string _authorization;
    readonly string _file;
    readonly JsonObject _records;
    readonly object _lock = new();

    public PhcApiServer(int port, string login, string password, string file)
    {
        Port = port;
        _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
        _file = file;
        _records = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file))!.AsObject() : new JsonObject();
        foreach (var name in Stamps.Keys) _records[name] ??= new JsonArray();
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public int Port { get; }

    public void Start()
    {
        _listener.Start();
        new Thread(() =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }) { IsBackground = true, Name = "phc-api" }.Start();
    }

    void Handle(HttpListenerContext context)
    {
        var (status, body) = Answer(context.Request);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    (int, string) Answer(HttpListenerRequest request)
    {
        if (request.Headers["Authorization"] != _authorization) return (401, "{\"message\":\"Unauthorized\"}");
        var path = request.Url!.AbsolutePath.Trim('/');
        if (!path.StartsWith("api/", StringComparison.OrdinalIgnoreCase) || !Stamps.TryGetValue(path[4..], out var stamp))
            return (404, "{\"message\":\"Not found\"}");
        lock (_lock)
        {
            var records = _records[path[4..]]!.AsArray();
            if (request.HttpMethod == "GET") return (200, records.ToJsonString());
            if (stamp is null || request.HttpMethod is not ("POST" or "PUT")) return (405, "{\"message\":\"Method not allowed\"}");
            JsonObject record;
            try { record = JsonNode.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd())!.AsObject(); }
            catch (Exception e) when (e is System.Text.Json.JsonException or InvalidOperationException or NullReferenceException) { return (400, "{\"message\":\"Invalid JSON\"}"); }
            var key = record[stamp]?.ToString();
            var existing = records.FirstOrDefault(r => r?[stamp]?.ToString() == key);
            if (request.HttpMethod == "POST" && existing is not null) return (409, "{\"message\":\"The stamp exists\"}");
            if (request.HttpMethod == "PUT" && existing is null) return (404, "{\"message\":\"No record with this stamp\"}");
            if (existing is not null) records[records.IndexOf(existing)] = record;
            else records.Add(record);
            File.WriteAllText(_file, _records.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
            return (request.HttpMethod == "POST" ? 201 : 200, record.ToJsonString());
        }
    }

    public void Dispose() => _listener.Close();
}
