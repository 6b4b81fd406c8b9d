// Stand-in for the ad server (not the real one): serves the files kept beside it (web_ad/ad.xml)
// on this machine's loopback to requests sent to it as a proxy (http_proxy), whatever host they
// name.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AdServer
{
	/// <summary>Serves the folder on the port (0: any free one) and returns the port.</summary>
	public static int Start(int port, string folder)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() =>
		{
			while(true)
			{
				Serve(listener.AcceptTcpClient(), folder);
			}
		}) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Serve(TcpClient client, string folder)
	{
		using(client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream);
			string target = reader.ReadLine().Split(' ')[1];
			while(reader.ReadLine()?.Length > 0)
			{
			}
			string file = Path.Combine(folder, new Uri(new Uri("http://localhost"), target).AbsolutePath.TrimStart('/'));
			bool found = File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : new byte[0];
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
