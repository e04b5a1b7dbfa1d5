namespace CommonLib.Tests
{
	using System;
	using System.Collections.Concurrent;
	using System.Net;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using Xunit;

	/// <summary>
	/// Connects SocketConnection to a listener of the test's own on 127.0.0.1 and records what it
	/// reports.
	/// </summary>
	public sealed class ServerConnection : IDisposable
	{
		public readonly BlockingCollection<MessageUtils.ConnectionStatus> Statuses = new BlockingCollection<MessageUtils.ConnectionStatus>();
		public readonly BlockingCollection<MessageUtils.SignalStrength> Signals = new BlockingCollection<MessageUtils.SignalStrength>();
		public readonly BlockingCollection<string> Messages = new BlockingCollection<string>();
		public readonly Socket Server;
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public ServerConnection()
		{
			listener.Start();
			SocketUtils.Host = "127.0.0.1";
			SocketUtils.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			SocketConnection.Instance.setMessageReceiver(Messages.Add);
			SocketConnection.Instance.ConnectSocket(Statuses.Add, Signals.Add);
			Server = listener.AcceptSocket();
			Assert.Equal(MessageUtils.ConnectionStatus.CONNECTED, Next(Statuses));
		}

		public static T Next<T>(BlockingCollection<T> reports)
		{
			T report;
			Assert.True(reports.TryTake(out report, 5000), "nothing was reported");
			return report;
		}

		/// <summary>
		/// Reads the given number of bytes that the client sent, as UTF-8 text.
		/// </summary>
		public string Read(int byteCount)
		{
			byte[] data = new byte[byteCount];
			int read = 0;
			Server.ReceiveTimeout = 5000;
			while (read < byteCount)
			{
				read += Server.Receive(data, read, byteCount - read, SocketFlags.None);
			}
			return Encoding.UTF8.GetString(data);
		}

		public void Dispose()
		{
			SocketConnection.Instance.closeSocket();
			// closeSocket aborts the receiver thread without waiting for it; one still dying when
			// the next test connects would report that new connection lost.
			Thread receiver = (Thread)typeof(SocketConnection).GetField("receiverThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SocketConnection.Instance);
			receiver?.Join(5000);
			Server.Close();
			listener.Stop();
		}
	}
}
