// A replacement for House Racers' update server, which can't be had here. It listens on 127.0.0.1 and answers the
// game's GET of http://www.houseracers.example/update/houseracers.xml with the feed file, when http_proxy points the
// game at it:  dotnet run --project stubs/update -- PORT [FEED]   then   http_proxy=http://127.0.0.1:PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class update_server
{
	const string feedUrl = "http://www.houseracers.example/update/houseracers.xml";

	public static void Main (string[] args)
	{
		int port = Start (int.Parse (args [0]), File.ReadAllText (args.Length > 1 ? args [1] : Path.Combine (AppContext.BaseDirectory, "houseracers.xml")));
		Console.WriteLine ("Update server on 127.0.0.1:" + port + "; stop it with Ctrl+C");
		Thread.Sleep (Timeout.Infinite);
	}

	// serves the feed on the port (0 takes a free one) until the process ends; returns the port
	public static int Start (int port, string feed)
	{
		TcpListener listener = new TcpListener (IPAddress.Loopback, port);
		listener.Start ();
		new Thread (() => {
			while (true)
				using (TcpClient client = listener.AcceptTcpClient ())
					Answer (client.GetStream (), feed);
		}) { IsBackground = true }.Start ();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Answer (Stream stream, string feed)
	{
		StreamReader reader = new StreamReader (stream);
		string[] request = (reader.ReadLine () ?? "").Split (' ');
		while (!string.IsNullOrEmpty (reader.ReadLine ())) {
		}
		bool found = request.Length == 3 && request [0] == "GET" && request [1] == feedUrl;
		byte[] body = Encoding.UTF8.GetBytes (found ? feed : "not found\n");
		string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		stream.Write (Encoding.ASCII.GetBytes (head));
		stream.Write (body);
	}
}
