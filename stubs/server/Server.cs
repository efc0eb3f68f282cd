// Stand-in for the game's server: a small console program on loopback. On its game port it logs each
// user-data line that a game sends and answers with the config in config.json, as one JSON line. On
// its HTTP port it answers any request with a small page that carries the marker the game's internet
// check looks for, so that the standard http_proxy setting can point the check at it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class Server
{
    private const string Page = "<html itemscope itemtype=\"http://schema.org/WebPage\"><head><title>Server stand-in</title></head></html>";

    // Arguments: [game port, default 7777] [HTTP port, default 7778].
    public static void Main(string[] args)
    {
        var (port, httpPort) = Start(args.Length > 0 ? int.Parse(args[0]) : 7777, args.Length > 1 ? int.Parse(args[1]) : 7778);
        Console.WriteLine($"Game server stand-in on 127.0.0.1:{port}, HTTP on 127.0.0.1:{httpPort}");
        Thread.Sleep(Timeout.Infinite);
    }

    // Starts both listeners on loopback (port 0 takes a free one) and returns their ports.
    public static (int port, int httpPort) Start(int port, int httpPort)
    {
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json"));
        string config = JsonSerializer.Serialize(JsonDocument.Parse(text).RootElement);
        return (Listen(port, client => AnswerUserData(client, config)), Listen(httpPort, AnswerPage));
    }

    private static int Listen(int port, Action<TcpClient> answer)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Answer(client, answer)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    private static void Answer(TcpClient client, Action<TcpClient> answer)
    {
        using (client)
        {
            try
            {
                answer(client);
            }
            catch (IOException)
            {
                // The game closed the connection.
            }
        }
    }

    private static void AnswerUserData(TcpClient client, string config)
    {
        var reader = new StreamReader(client.GetStream());
        var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            Console.WriteLine("user data: " + line);
            writer.WriteLine(config);
        }
    }

    private static void AnswerPage(TcpClient client)
    {
        var stream = client.GetStream();
        var reader = new StreamReader(stream);
        while (!string.IsNullOrEmpty(reader.ReadLine()))
        {
        }
        byte[] body = Encoding.UTF8.GetBytes(Page);
        stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
        stream.Write(body);
    }
}
