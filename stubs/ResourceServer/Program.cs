// Stand-in for the resource server arfile.service.example, which can't be had here: serves a folder over
// HTTP on 127.0.0.1, answering each request, through a proxy (absolute URL) or straight, by its path.
// Run: dotnet ResourceServer.dll FOLDER PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class ResourceServer
{
    public static void Main(string[] args)
    {
        Console.WriteLine("serving " + args[0] + " on " + Start(args[0], int.Parse(args[1])).LocalEndpoint);
        Thread.Sleep(Timeout.Infinite);
    }

    public static TcpListener Start(string folder, int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client, folder));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client, string folder)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            var target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            var path = Path.Combine(folder, Uri.UnescapeDataString(new Uri(new Uri("http://localhost"), target).AbsolutePath).TrimStart('/'));
            var body = File.Exists(path) ? File.ReadAllBytes(path) : null;
            var status = body == null ? "404 Not Found" : "200 OK";
            stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body?.Length ?? 0}\r\nConnection: close\r\n\r\n"));
            stream.Write(body ?? new byte[0]);
        }
    }
}
