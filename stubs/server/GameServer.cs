// Stand-in for the game's web servers (the game server, the analytics server and the reachability probe's
// web site): a local HTTP server on 127.0.0.1 that the game reaches as its HTTP proxy. Every reply is a
// file laid out by host and path; a bundle with no file is its folder zipped; POST bodies are stored.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// A minimal HTTP/1.1 server: one request to a connection, answered from files and closed.
public class GameServer
{
	private readonly string m_filesRoot;
	private readonly string m_postsRoot;
	private readonly string m_bundlesRoot;
	private readonly object m_postLock = new object();
	private TcpListener m_listener;
	private volatile bool m_running;

	/// filesRoot holds the replies as <host>/<path>; POST bodies go under postsRoot as
	/// <host>/<path>/<n>.body; bundlesRoot holds the bundle folders <name>.unity3d.
	public GameServer(string filesRoot, string postsRoot, string bundlesRoot)
	{
		m_filesRoot = Path.GetFullPath(filesRoot);
		m_postsRoot = Path.GetFullPath(postsRoot);
		m_bundlesRoot = Path.GetFullPath(bundlesRoot);
	}

	/// Starts listening on 127.0.0.1:port (0 picks a free port) and returns the bound port.
	public int Start(int port = 0)
	{
		m_listener = new TcpListener(IPAddress.Loopback, port);
		m_listener.Start();
		m_running = true;
		Thread acceptThread = new Thread(AcceptLoop);
		acceptThread.IsBackground = true;
		acceptThread.Start();
		return ((IPEndPoint)m_listener.LocalEndpoint).Port;
	}

	/// Stops listening; a request already being answered finishes.
	public void Stop()
	{
		m_running = false;
		if (m_listener != null)
		{
			m_listener.Stop();
		}
	}

	private void AcceptLoop()
	{
		while (m_running)
		{
			TcpClient client;
			try
			{
				client = m_listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
		}
	}

	/// Reads one request from the connection, answers it and closes the connection.
	private void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				client.ReceiveTimeout = 10000;
				NetworkStream stream = client.GetStream();
				string head = ReadHead(stream);
				if (head == null)
				{
					return;
				}
				string[] lines = head.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				string[] requestLine = lines[0].Split(' ');
				if (requestLine.Length < 2)
				{
					Reply(stream, 400, "Bad Request", null, new byte[0]);
					return;
				}
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (int i = 1; i < lines.Length; i++)
				{
					int colon = lines[i].IndexOf(':');
					if (colon > 0)
					{
						headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
					}
				}
				byte[] body = new byte[0];
				string length;
				if (headers.TryGetValue("Content-Length", out length))
				{
					body = ReadBody(stream, int.Parse(length));
				}
				Answer(stream, requestLine[0].ToUpperInvariant(), requestLine[1], headers, body);
			}
			catch (IOException)
			{
			}
			catch (SocketException)
			{
			}
		}
	}

	/// The request line and headers, up to the blank line; null if the connection closes first.
	private static string ReadHead(NetworkStream stream)
	{
		MemoryStream head = new MemoryStream();
		int matched = 0;
		byte[] end = { 13, 10, 13, 10 };
		while (matched < 4)
		{
			int b = stream.ReadByte();
			if (b < 0)
			{
				return null;
			}
			head.WriteByte((byte)b);
			matched = b == end[matched] ? matched + 1 : (b == 13 ? 1 : 0);
		}
		string text = Encoding.ASCII.GetString(head.ToArray());
		return text.Substring(0, text.Length - 4);
	}

	private static byte[] ReadBody(NetworkStream stream, int length)
	{
		byte[] body = new byte[length];
		int read = 0;
		while (read < length)
		{
			int n = stream.Read(body, read, length - read);
			if (n <= 0)
			{
				throw new IOException("The connection closed inside the request body.");
			}
			read += n;
		}
		return body;
	}

	/// Splits the target (absolute URI as a proxy gets it, or a path with a Host header) into host and
	/// path, then answers from the files.
	private void Answer(NetworkStream stream, string method, string target, Dictionary<string, string> headers, byte[] body)
	{
		string host;
		string path;
		if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
		{
			Uri uri = new Uri(target);
			host = uri.Host;
			path = uri.AbsolutePath;
		}
		else
		{
			string hostHeader;
			headers.TryGetValue("Host", out hostHeader);
			host = HostWithoutPort(hostHeader ?? string.Empty);
			path = target.Split('?')[0];
		}
		path = Uri.UnescapeDataString(path);
		if (path.EndsWith("/"))
		{
			path += "index.html";
		}
		string file = Under(m_filesRoot, host.ToLowerInvariant() + path);
		if (file == null)
		{
			Reply(stream, 404, "Not Found", null, new byte[0]);
			return;
		}
		if (method == "GET")
		{
			if (File.Exists(file))
			{
				Reply(stream, 200, "OK", ContentType(file), File.ReadAllBytes(file));
				return;
			}
			string bundleFolder = Path.Combine(m_bundlesRoot, Path.GetFileName(file));
			if (file.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase) && Directory.Exists(bundleFolder))
			{
				Reply(stream, 200, "OK", "application/zip", ZipFolder(bundleFolder));
				return;
			}
			Reply(stream, 404, "Not Found", null, new byte[0]);
		}
		else if (method == "POST")
		{
			string postFolder = Under(m_postsRoot, host.ToLowerInvariant() + path);
			if (postFolder == null)
			{
				Reply(stream, 404, "Not Found", null, new byte[0]);
				return;
			}
			StorePost(postFolder, body);
			if (File.Exists(file))
			{
				Reply(stream, 200, "OK", ContentType(file), File.ReadAllBytes(file));
			}
			else
			{
				Reply(stream, 200, "OK", null, new byte[0]);
			}
		}
		else
		{
			Reply(stream, 405, "Method Not Allowed", null, new byte[0]);
		}
	}

	private static string HostWithoutPort(string host)
	{
		int colon = host.LastIndexOf(':');
		return colon > 0 && host.IndexOf(']') < colon ? host.Substring(0, colon) : host;
	}

	/// root/relative as a full path, or null when it would leave root.
	private static string Under(string root, string relative)
	{
		string full = Path.GetFullPath(Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar)));
		return full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
	}

	/// Stores the body as the next <n>.body in the folder (1, 2, 3, ...).
	private void StorePost(string folder, byte[] body)
	{
		lock (m_postLock)
		{
			Directory.CreateDirectory(folder);
			int n = 1;
			while (File.Exists(Path.Combine(folder, n + ".body")))
			{
				n++;
			}
			File.WriteAllBytes(Path.Combine(folder, n + ".body"), body);
		}
	}

	/// The folder's files as a zip, each under its path relative to the folder.
	private static byte[] ZipFolder(string folder)
	{
		MemoryStream zipped = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(zipped, ZipArchiveMode.Create, true))
		{
			string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				string entryName = Path.GetRelativePath(folder, file).Replace(Path.DirectorySeparatorChar, '/');
				zip.CreateEntryFromFile(file, entryName);
			}
		}
		return zipped.ToArray();
	}

	private static string ContentType(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".json":
				return "application/json";
			case ".plist":
			case ".xml":
				return "application/xml";
			case ".html":
				return "text/html; charset=utf-8";
			case ".txt":
				return "text/plain; charset=utf-8";
			case ".zip":
			case ".unity3d":
				return "application/zip";
			default:
				return "application/octet-stream";
		}
	}

	private static void Reply(NetworkStream stream, int status, string reason, string contentType, byte[] body)
	{
		StringBuilder head = new StringBuilder();
		head.Append("HTTP/1.1 ").Append(status).Append(' ').Append(reason).Append("\r\n");
		if (contentType != null)
		{
			head.Append("Content-Type: ").Append(contentType).Append("\r\n");
		}
		head.Append("Content-Length: ").Append(body.Length).Append("\r\n");
		head.Append("Connection: close\r\n\r\n");
		byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
		byte[] all = new byte[headBytes.Length + body.Length];
		Buffer.BlockCopy(headBytes, 0, all, 0, headBytes.Length);
		Buffer.BlockCopy(body, 0, all, headBytes.Length, body.Length);
		stream.Write(all, 0, all.Length);
		stream.Flush();
	}
}
