// Stand-in for a REDCap server: a small working copy of its API's record import (content=record, format=json),
// an HTTP server on 127.0.0.1. Records are kept in memory by record_id; a later import with the same id updates
// that record's fields. Started by hand it prints each record it stores:
//     dotnet run --project stubs/Redcap -- --port 8080 --token YOUR_API_TOKEN
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class RedcapServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string token;
    /// <summary>The stored records by record_id, each a map of field to value.</summary>
    public readonly Dictionary<string, Dictionary<string, string>> Records = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>Called with each record as it is stored.</summary>
    public Action<string, Dictionary<string, string>> Stored;
    public string Url { get; }

    public RedcapServer(int port, string token)
    {
        this.token = token;
        Url = "http://127.0.0.1:" + port + "/api/";
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                (int status, string reply) = Import(body);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
            catch (Exception e) when (e is IOException || e is HttpListenerException) { } // the client went away: answer the next one
        }
    }

    static (int, string) Error(int status, string message) => (status, JsonSerializer.Serialize(new Dictionary<string, string> { ["error"] = message }));

    /// <summary>Answers one form-encoded API request: the status and the JSON reply.</summary>
    public (int status, string reply) Import(string form)
    {
        var fields = HttpUtility.ParseQueryString(form);
        if (fields["token"] != token) return Error(403, "You do not have permissions to use the API");
        if (fields["content"] != "record") return Error(400, "The value of the parameter \"content\" is not valid");
        // Only json is taken here, while the REDCap API also imports csv and xml.
        if (fields["format"] != "json") return Error(400, "The value of the parameter \"format\" is not valid");
        // A missing returnContent is refused here, as is any value but ids, while REDCap defaults
        // to count and also accepts count and auto_ids.
        if (fields["returnContent"] != "ids") return Error(400, "The value of the parameter \"returnContent\" is not valid");
        List<Dictionary<string, string>> rows;
        try
        {
            rows = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(fields["data"] ?? "")
                .Select(r => r.ToDictionary(f => f.Key, f => f.Value.ValueKind == JsonValueKind.String ? f.Value.GetString() : f.Value.GetRawText()))
                .ToList();
        }
        catch (Exception) { return Error(400, "The data being imported is not in a valid format"); }
        bool autoNumber = fields["forceAutoNumber"] == "true";
        if (!autoNumber && rows.Any(r => !r.TryGetValue("record_id", out string id) || id == ""))
            return Error(400, "The record_id field is missing or empty");

        List<string> ids = new List<string>();
        lock (Records)
        {
            foreach (Dictionary<string, string> row in rows)
            {
                string id = autoNumber ? (Records.Keys.Select(k => int.TryParse(k, out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString() : row["record_id"];
                row["record_id"] = id;
                if (!Records.TryGetValue(id, out Dictionary<string, string> record)) Records[id] = record = new Dictionary<string, string>();
                foreach (var f in row) record[f.Key] = f.Value;
                ids.Add(id);
                Stored?.Invoke(id, record);
            }
        }
        return (200, JsonSerializer.Serialize(ids));
    }

    public void Dispose() => listener.Close();

    public static int Main(string[] args)
    {
        int port = 8080;
        string token = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--token") token = args[i + 1];
        }
        if (token == null) { Console.Error.WriteLine("usage: Redcap --port PORT --token TOKEN"); return 2; }
        using RedcapServer server = new RedcapServer(port, token);
        server.Stored = (id, record) => Console.WriteLine("stored record " + id + ": " + JsonSerializer.Serialize(record));
        Console.WriteLine("REDCap stand-in listening at " + server.Url);
        Task.Delay(-1).Wait();
        return 0;
    }
}
