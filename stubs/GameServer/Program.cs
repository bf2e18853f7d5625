// Stand-in for the game's HTTP server (headless): picture lists for pictionary.do, blank pictures, the remote-config text.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public static class GameServerHost
{
    // The text GTil reads with SimpleJSON: one plain string per key it stores.
    const string AnalyticText = "{\"ba\":\"banner-android\",\"ia\":\"interstitial-android\",\"ra\":\"reward-android\","
        + "\"bi\":\"banner-ios\",\"ii\":\"interstitial-ios\",\"ri\":\"reward-ios\"}";

    static readonly byte[] BlankPng = MakePng(2, 2);

    // Listens on http://127.0.0.1:<port>/ and answers on its own background thread (not the thread pool, which the
    // game's downloads may hold) until the listener is stopped.
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => Serve(listener, port)) { IsBackground = true, Name = "game-server " + port }.Start();
        return listener;
    }

    static void Serve(HttpListener listener, int port)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context, port);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] error: " + e.Message);
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }
    }

    static void Answer(HttpListenerContext context, int port)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();

        int status = 200;
        string note;
        byte[] bytes;
        string type;
        List<string> words = null;
        if (path.EndsWith("pictionary.do", StringComparison.Ordinal))
        {
            try { words = Words(body); } catch (JsonException) { }
        }
        if (words != null)
        {
            bytes = Encoding.UTF8.GetBytes(PictionaryAnswer(words, port));
            type = "application/json; charset=utf-8";
            note = words.Count + " words";
        }
        else if (request.HttpMethod == "GET" && path.StartsWith("/pictures/", StringComparison.Ordinal) && path.EndsWith(".png", StringComparison.Ordinal))
        {
            bytes = BlankPng;
            type = "image/png";
            note = "blank png";
        }
        else if (request.HttpMethod == "GET" && path == "/games/word_chef_analytic.txt")
        {
            bytes = Encoding.UTF8.GetBytes(AnalyticText);
            type = "text/plain; charset=utf-8";
            note = "remote config";
        }
        else
        {
            status = path.EndsWith("pictionary.do", StringComparison.Ordinal) ? 400 : 404;
            note = status == 400 ? "bad request" : "not found";
            bytes = Encoding.UTF8.GetBytes(note);
            type = "text/plain; charset=utf-8";
        }
        Console.WriteLine("[server] {0} {1} -> {2} ({3})", request.HttpMethod, path, status, note);

        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        response.ContentType = type;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    // The request body is a PictionaryReq in JSON: {"protocol":"1.0","wordList":["WORD",...]}.
    static List<string> Words(string body)
    {
        var words = new List<string>();
        if (string.IsNullOrWhiteSpace(body)) return words;
        JsonData req = JsonMapper.ToObject(body);
        if (!req.IsObject || !req.ContainsKey("wordList") || req["wordList"] == null) return words;
        JsonData list = req["wordList"];
        if (list.IsArray)
        {
            for (int i = 0; i < list.Count; i++) if (list[i] != null && list[i].IsString) words.Add((string)list[i]);
        }
        else if (list.IsString)
        {
            words.AddRange(((string)list).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return words;
    }

    // A PictionaryResp: BaseResp {resultCode, resultDesc} + {preUrl, pictionary: [{word, pic_S, pic_L}]}.
    static string PictionaryAnswer(List<string> words, int port)
    {
        var pictionary = new List<Dictionary<string, string>>();
        foreach (string w in words)
            pictionary.Add(new Dictionary<string, string> { { "word", w }, { "pic_S", w + "_s.png" }, { "pic_L", w + "_l.png" } });
        return JsonMapper.ToJson(new Dictionary<string, object>
        {
            { "resultCode", "200" },
            { "resultDesc", "ok" },
            { "preUrl", "http://127.0.0.1:" + port + "/pictures/" },
            { "pictionary", pictionary },
        });
    }

    // An all-white RGBA PNG: signature, IHDR, one zlib IDAT of unfiltered rows, IEND.
    static byte[] MakePng(int width, int height)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < height; y++)
        {
            raw.WriteByte(0);
            for (int x = 0; x < width * 4; x++) raw.WriteByte(255);
        }
        var packed = new MemoryStream();
        using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

        var header = new MemoryStream();
        WriteInt(header, width);
        WriteInt(header, height);
        header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);

        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        Chunk(png, "IHDR", header.ToArray());
        Chunk(png, "IDAT", packed.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] typeBytes = Encoding.ASCII.GetBytes(type);
        WriteInt(s, data.Length);
        s.Write(typeBytes, 0, 4);
        s.Write(data, 0, data.Length);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typeBytes) crc = Crc(crc, b);
        foreach (byte b in data) crc = Crc(crc, b);
        WriteInt(s, (int)(crc ^ 0xFFFFFFFF));
    }

    static uint Crc(uint crc, byte b)
    {
        crc ^= b;
        for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        return crc;
    }

    static void WriteInt(Stream s, int v)
    {
        s.WriteByte((byte)(v >> 24));
        s.WriteByte((byte)(v >> 16));
        s.WriteByte((byte)(v >> 8));
        s.WriteByte((byte)v);
    }
}

static class Program
{
    public static void Main(string[] args)
    {
        int port = 8089;
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
        GameServerHost.Start(port);
        Console.WriteLine("[server] listening on http://127.0.0.1:{0}/", port);
        Thread.Sleep(Timeout.Infinite);
    }
}
