// Stand-in for the game's leaderboard server, which is not here: listens on 127.0.0.1 at the port
// given as its argument, takes insert.php's name, time and money, keeps the rows for its run,
// prints each and answers one text line naming what it stored; any other path gets 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public static class LeaderboardServer
{
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine($"Leaderboard stand-in on 127.0.0.1:{args[0]}");
        var rows = new List<string>();
        while (true)
        {
            using var client = listener.AcceptTcpClient();
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream);
                // The request line's target is a path, or a whole URL when it comes through a proxy.
                var url = new Uri(new Uri("http://127.0.0.1/"), reader.ReadLine().Split(' ')[1]);
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }

                string status = "404 Not Found", body = "Not found";
                if (url.AbsolutePath == "/insert.php")
                {
                    var query = HttpUtility.ParseQueryString(url.Query);
                    rows.Add($"name {query["name"]}, time {query["time"]}, money {query["money"]}");
                    status = "200 OK";
                    body = $"Stored row {rows.Count}: {rows[^1]}";
                    Console.WriteLine(body);
                }
                var answer = Encoding.UTF8.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: text/plain; charset=utf-8\r\n" +
                                                    $"Content-Length: {Encoding.UTF8.GetByteCount(body)}\r\nConnection: close\r\n\r\n{body}");
                stream.Write(answer);
            }
            catch (Exception e) when (e is IOException || e is NullReferenceException || e is IndexOutOfRangeException || e is UriFormatException)
            {
                Console.WriteLine($"Bad request: {e.Message}");
            }
        }
    }
}
