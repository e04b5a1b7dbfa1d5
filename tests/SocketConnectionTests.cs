/*
 * Connects SocketConnection to a loopback listener through ServerConnection, or to no server, and
 * checks the "&&&&"-terminated framing both ways and the statuses and signals it reports.
 */
namespace CommonLib.Tests
{
	using System.Collections.Concurrent;
	using System.Linq;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;
	using UnityEngine;
	using Xunit;
	using Status = MessageUtils.ConnectionStatus;

	public class SocketConnectionTests
	{
		[Fact]
		public void SendsFramedMessagesInOrderAndReportsForceCloseOnClose()
		{
			// Not in a using block, because the FORCE_CLOSE status is read after Dispose has
			// closed the socket.
			ServerConnection connection = new ServerConnection();
			SocketConnection.Instance.sendMessage("a");
			SocketConnection.Instance.sendMessage("b");
			// Two one-byte messages, each followed by the four-byte delimiter, make the ten bytes
			// read here.
			Assert.Equal("a&&&&b&&&&", connection.Read(10));
			connection.Dispose();
			Assert.Equal(Status.FORCE_CLOSE, ServerConnection.Next(connection.Statuses));
		}

		[Fact]
		public void SplitsRepliesOnTheDelimiterAndKeepsAPartialMessage()
		{
			using (ServerConnection connection = new ServerConnection())
			{
				// "thr" has no delimiter after it, so it is held back, and "three" is delivered
				// only once "ee&&&&" completes it.
				connection.Server.Send(Encoding.UTF8.GetBytes("one&&&&two&&&&thr"));
				Assert.Equal("one", ServerConnection.Next(connection.Messages));
				Assert.Equal("two", ServerConnection.Next(connection.Messages));
				string third;
				Assert.False(connection.Messages.TryTake(out third, 300));
				connection.Server.Send(Encoding.UTF8.GetBytes("ee&&&&"));
				Assert.Equal("three", ServerConnection.Next(connection.Messages));
			}
		}

		[Fact]
		public void JoinsMessagesWhoseBytesArriveInPieces()
		{
			byte[] e = Encoding.UTF8.GetBytes("é");
			// The two bytes of "é" are split across sends, so the text must be decoded after the
			// pieces are joined, not piece by piece.
			byte[][] pieces =
			{
				Encoding.UTF8.GetBytes("hi"),
				Encoding.UTF8.GetBytes("&&&&"),
				new byte[] { (byte)'c', (byte)'a', (byte)'f', e[0] },
				new byte[] { e[1] }.Concat(Encoding.UTF8.GetBytes(" ok&&&&")).ToArray()
			};
			using (ServerConnection connection = new ServerConnection())
			{
				foreach (byte[] piece in pieces)
				{
					connection.Server.Send(piece);
					Thread.Sleep(100);
				}
				Assert.Equal("hi", ServerConnection.Next(connection.Messages));
				Assert.Equal("café ok", ServerConnection.Next(connection.Messages));
				string extra;
				Assert.False(connection.Messages.TryTake(out extra, 100));
			}
		}

		[Fact]
		public void SendsEveryMessageFromManyThreads()
		{
			using (ServerConnection connection = new ServerConnection())
			{
				// A thousand concurrent sends of "m", passing true as the second argument, must
				// each arrive whole: 1000 times five bytes is the 5000 read below.
				Parallel.For(0, 1000, i => SocketConnection.Instance.sendMessage("m", true));
				Assert.Equal(string.Concat(Enumerable.Repeat("m&&&&", 1000)), connection.Read(5000));
			}
		}

		[Fact]
		public void AFailedSendDoesNotStopTheSendsAfterAReconnect()
		{
			Application.internetReachability = NetworkReachability.NotReachable;
			try
			{
				// With the device reported offline the connect fails and "lost" is sent without a
				// connection; null callbacks are passed.
				SocketConnection.Instance.ConnectSocket(null, null);
				SocketConnection.Instance.sendMessage("lost");
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
			using (ServerConnection connection = new ServerConnection())
			{
				SocketConnection.Instance.sendMessage("b");
				// "b&&&&" is the first thing on the new connection, so the earlier failed send
				// neither arrives late nor stops later ones.
				Assert.Equal("b&&&&", connection.Read(5));
			}
		}

		[Fact]
		public void AServerThatClosesTheConnectionReportsItLost()
		{
			using (ServerConnection connection = new ServerConnection())
			{
				// Shutting down the server side ends the client's receive, reported as
				// DISCONNECTED in both status and signal.
				connection.Server.Shutdown(SocketShutdown.Both);
				Assert.Equal(Status.DISCONNECTED, ServerConnection.Next(connection.Statuses));
				Assert.Equal(MessageUtils.SignalStrength.DISCONNECTED, ServerConnection.Next(connection.Signals));
			}
		}

		[Fact]
		public void AnOfflineDeviceOrAnUnknownHostReportsDisconnected()
		{
			BlockingCollection<Status> statuses = new BlockingCollection<Status>();
			BlockingCollection<MessageUtils.SignalStrength> signals = new BlockingCollection<MessageUtils.SignalStrength>();
			SocketUtils.Host = "127.0.0.1";
			SocketUtils.Port = 9;
			Application.internetReachability = NetworkReachability.NotReachable;
			try
			{
				SocketConnection.Instance.ConnectSocket(statuses.Add, signals.Add);
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
			Assert.Equal(Status.DISCONNECTED, ServerConnection.Next(statuses));
			Assert.Equal(MessageUtils.SignalStrength.DISCONNECTED, ServerConnection.Next(signals));

			// Names under .invalid never resolve, so this connect fails at lookup and reports the
			// same DISCONNECTED pair.
			SocketUtils.Host = "no-such-host.invalid";
			SocketConnection.Instance.ConnectSocket(statuses.Add, signals.Add);
			Assert.Equal(Status.DISCONNECTED, ServerConnection.Next(statuses));
			Assert.Equal(MessageUtils.SignalStrength.DISCONNECTED, ServerConnection.Next(signals));
		}
	}
}
