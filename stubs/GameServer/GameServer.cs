// Stand-in for the game's server: a small HTTP server on 127.0.0.1.
//   GET /start?lang=xx        {"news":[...]} from news.json in the data folder, the language's list or else "en"
//   GET /daily_check?jewel=N  {"unixtime": the server's clock}
//   GET /<path>               a file from the data folder (news icons)
// Usage: GameServer <port> [data folder] [clock offset in seconds]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public static class GameServer
{
    public static void Main(string[] args)
    {
        var dataFolder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
        Start(int.Parse(args[0]), dataFolder, args.Length > 2 ? double.Parse(args[2]) : 0);
        Console.WriteLine("Game server on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string dataFolder, double clockOffsetSeconds)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context, port, dataFolder, clockOffsetSeconds); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                finally { context.Response.Close(); }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, int port, string dataFolder, double clockOffsetSeconds)
    {
        var request = context.Request;
        var response = context.Response;
        string json = null;
        if (request.Url.AbsolutePath == "/start")
        {
            var all = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataFolder, "news.json")));
            var lang = request.QueryString["lang"] ?? "en";
            var news = all.ContainsKey(lang) ? all[lang] : all["en"];
            foreach (JsonData item in news)
            {
                var icon = (string)item["icon_link"];
                if (!icon.StartsWith("http")) item["icon_link"] = "http://127.0.0.1:" + port + "/" + icon;
            }
            var answer = new JsonData();
            answer["news"] = news;
            json = answer.ToJson();
        }
        else if (request.Url.AbsolutePath == "/daily_check" && int.TryParse(request.QueryString["jewel"], out _))
        {
            json = "{\"unixtime\":" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)clockOffsetSeconds) + "}";
        }
        var file = Path.GetFullPath(Path.Combine(dataFolder, request.Url.AbsolutePath.TrimStart('/')));
        var body = json != null ? Encoding.UTF8.GetBytes(json)
            : file.StartsWith(Path.GetFullPath(dataFolder)) && File.Exists(file) ? File.ReadAllBytes(file) : null;
        if (body == null)
        {
            response.StatusCode = 404;
            return;
        }
        response.ContentType = json != null ? "application/json" : "application/octet-stream";
        response.OutputStream.Write(body, 0, body.Length);
    }
}
