// Stand-in for the game's update server, which can't be had here: a console program that serves the
// text files of one folder (by default its own, with update.txt and bigsale.txt) on 127.0.0.1, at
// port 8765 unless one is given, and answers a file that the folder lacks with 404. The game reaches
// it as its HTTP proxy, so a request line names the file by a whole address or by a path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class UpdateServer
{
    // Usage: UpdateServer [folder] [port]
    public static void Main(string[] args)
    {
        TcpListener listener = Serve(args.Length > 0 ? args[0] : AppContext.BaseDirectory,
            args.Length > 1 ? int.Parse(args[1]) : 8765);
        Console.WriteLine("Update server stand-in on http://" + listener.LocalEndpoint + "; Ctrl+C stops it.");
        Thread.Sleep(Timeout.Infinite);
    }

    // Starts answering on the port (0: any free one) and returns the listener.
    public static TcpListener Serve(string folder, int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Answer(client, folder));
            }
        });
        return listener;
    }

    static void Answer(TcpClient client, string folder)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            // GET http://host/update.txt HTTP/1.1, or GET /update.txt HTTP/1.1
            string target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string file = Path.Combine(folder, Path.GetFileName(target));
            bool found = File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not found");
            string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: text/plain"
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }
}
