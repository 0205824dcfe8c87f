// Stand-in for the game's web servers: one loopback HTTP server that answers the time server's GetServerTimer
// and serves asset bundles by name (a folder under Engine.BundlesFolder; 404 for a name it lacks).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public static class GameServer
{
    static HttpListener listener;

    public static string Url { get; private set; }

    // Listens on a free port of 127.0.0.1 and points WWW at it (env GAME_SERVER); returns the base URL.
    public static string Start()
    {
        if (listener != null)
            return Url;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener = new HttpListener();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start(listener);
        Environment.SetEnvironmentVariable("GAME_SERVER", Url);
        return Url;
    }

    public static void Stop()
    {
        if (listener == null)
            return;
        listener.Close();
        listener = null;
        Url = null;
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
    }

    static void Serve(object state)
    {
        HttpListener l = (HttpListener)state;
        while (l.IsListening)
        {
            HttpListenerContext context;
            try { context = l.GetContext(); }
            catch (Exception) { return; }
            Answer(context);
        }
    }

    static void Answer(HttpListenerContext context)
    {
        // The last path segment after URL-decoding: ".../Game%2FAndroid%2Fcharacter" names "character".
        string path = Uri.UnescapeDataString(context.Request.RawUrl.Split('?')[0]);
        string name = path.Substring(path.LastIndexOf('/') + 1);
        string folder = Path.Combine(Engine.BundlesFolder, name);
        string body = null;
        if (name == "GetServerTimer")
            body = "{\"Item\":[{\"servertime\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"}]}";
        else if (name.Length > 0 && !name.StartsWith(".") && Directory.Exists(folder))
            body = string.Join("\n", Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
        context.Response.StatusCode = body == null ? 404 : 200;
        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
