// Stand-in for the game's line server that ProtocolScript talks to: listens on 127.0.0.1 only
// and answers each line it receives with that same line (echo).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class LineServer {
	TcpListener listener;

	public void Start(int port) {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public void Stop() {
		listener.Stop();
	}

	void Accept() {
		try {
			while (true) {
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Echo(client)) { IsBackground = true }.Start();
			}
		} catch (SocketException) {
			// Stop closes the listener and ends the loop here.
		} catch (ObjectDisposedException) {
		}
	}

	static void Echo(TcpClient client) {
		using (client) {
			try {
				StreamReader reader = new StreamReader(client.GetStream());
				StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
				string line;
				while ((line = reader.ReadLine()) != null) {
					writer.Write(line + "\n");
				}
			} catch (IOException) {
			}
		}
	}
}
