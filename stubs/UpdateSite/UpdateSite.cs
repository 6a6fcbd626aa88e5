// Update-site stand-in (not the vendor's site): answers aidScans' "Check for updates" request,
// http://vendor.example/apps/aidscans.php, with the version number it is started with. The program
// reaches it as an HTTP proxy on 127.0.0.1 (http_proxy=http://127.0.0.1:PORT); other addresses get 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class UpdateSite
{
	private readonly TcpListener listener;
	private readonly string version;

	private UpdateSite(int port, string version)
	{
		this.version = version;
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	public static UpdateSite Start(int port, string version)
	{
		UpdateSite site = new UpdateSite(port, version);
		site.listener.Start();
		new Thread(site.Listen) { IsBackground = true }.Start();
		return site;
	}

	public int Port
	{
		get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
	}

	public void Stop()
	{
		listener.Stop();
	}

	public static void Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: UpdateSite.exe VERSION [PORT]   (VERSION as aidScans compares it, e.g. 100100)");
			return;
		}
		UpdateSite site = Start(args.Length > 1 ? int.Parse(args[1]) : 8080, args[0]);
		Console.WriteLine("Update site stand-in: http_proxy=http://127.0.0.1:{0} answers {1}; Enter stops it.", site.Port, args[0]);
		if (Console.ReadLine() == null)
		{
			Thread.Sleep(Timeout.Infinite);
		}
	}

	private void Listen()
	{
		try
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(delegate { Answer(client); });
			}
		}
		catch (Exception)
		{
			// stopped
		}
	}

	private void Answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			bool known = request.Length > 1 && request[0] == "GET" && request[1] == "http://vendor.example/apps/aidscans.php";
			string body = known ? version : "Not found";
			byte[] answer = Encoding.ASCII.GetBytes((known ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found")
				+ "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
			stream.Write(answer, 0, answer.Length);
		}
	}
}
