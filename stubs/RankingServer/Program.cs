// Stand-in for the game's ranking server (the real server is not to be had; this is not it).
// Serves what the game uses of it: POST block_Data.php (form fields day, stage, score; as BlockNumber
// posts them) appends "id,stage,day,received-time,score" to block_data.csv, and GET block_data.csv
// returns that file (as worlddatamanager downloads it). The file starts with a header row whose
// first field is 0; each later row's id is its row number.
// Usage: mono RankingServer.exe [prefix] [folder]   (defaults: http://localhost/php/ and the working folder)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

static class RankingServer
{
    const string Header = "0,stage,day,time,score";
    static readonly Encoding Utf8 = new UTF8Encoding(false);

    static int Main(string[] args)
    {
        string prefix = args.FirstOrDefault(a => a.StartsWith("http", StringComparison.OrdinalIgnoreCase)) ?? "http://localhost/php/";
        if (!prefix.EndsWith("/")) prefix += "/";
        string folder = args.FirstOrDefault(a => !a.StartsWith("http", StringComparison.OrdinalIgnoreCase)) ?? Directory.GetCurrentDirectory();
        string csv = Path.Combine(Path.GetFullPath(folder), "block_data.csv");
        Directory.CreateDirectory(Path.GetDirectoryName(csv));
        if (!File.Exists(csv)) File.WriteAllText(csv, Header + "\n", Utf8);

        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        try { listener.Start(); }
        catch (Exception e) { Console.Error.WriteLine("cannot listen on " + prefix + ": " + e.Message); return 1; }
        Console.WriteLine("ranking server stand-in listening on " + prefix + " with " + csv);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try { Serve(context, prefix, csv); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); try { context.Response.Abort(); } catch { } }
        }
    }

    static void Serve(HttpListenerContext context, string prefix, string csv)
    {
        HttpListenerRequest request = context.Request;
        string name = request.Url.AbsolutePath.Substring(request.Url.AbsolutePath.LastIndexOf('/') + 1);
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + request.HttpMethod + " " + request.Url.AbsolutePath);
        if (name == "block_Data.php" && request.HttpMethod == "POST")
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Utf8)) body = reader.ReadToEnd();
            Dictionary<string, string> form = Form(body);
            form.TryGetValue("day", out string day);
            form.TryGetValue("stage", out string stage);
            form.TryGetValue("score", out string score);
            if (day == null || stage == null || !int.TryParse(score, out _) || new[] { day, stage }.Any(f => f.IndexOfAny(new[] { ',', '\r', '\n' }) >= 0))
            {
                Reply(context, 400, "text/plain", "day, stage and an integer score are required (no commas)\n");
                return;
            }
            int id = File.ReadAllLines(csv, Utf8).Count(l => l.Trim() != "");  // the header is row 0
            string row = string.Join(",", id, stage, day, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), score);
            File.AppendAllText(csv, row + "\n", Utf8);
            Console.WriteLine("  added " + row);
            Reply(context, 200, "text/plain", "OK\n");
        }
        else if (name == "block_data.csv" && (request.HttpMethod == "GET" || request.HttpMethod == "HEAD"))
            Reply(context, 200, "text/csv; charset=utf-8", File.ReadAllText(csv, Utf8));
        else
            Reply(context, 404, "text/plain", "not found\n");
    }

    /// <summary>The fields of an application/x-www-form-urlencoded body.</summary>
    static Dictionary<string, string> Form(string body)
    {
        var fields = new Dictionary<string, string>();
        foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            fields[key] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
        }
        return fields;
    }

    static void Reply(HttpListenerContext context, int status, string type, string text)
    {
        byte[] data = Utf8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = type;
        context.Response.ContentLength64 = data.Length;
        if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(data, 0, data.Length);
        context.Response.Close();
    }
}
