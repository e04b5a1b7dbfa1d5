/*
 * Drives HeartbeatHandler over a ServerConnection: an echoing server should raise the signal grade
 * to EXCELLENT; a silent one should give responseCount VALIDATE_CONNECTION statuses, then one
 * DISCONNECTED, then no more.
 */
namespace CommonLib.Tests
{
	using System.Net.Sockets;
	using System.Threading.Tasks;
	using Xunit;
	using Status = MessageUtils.ConnectionStatus;

	public class HeartbeatHandlerTests
	{
		/// <summary>
		/// Over thirty characters, the length the example client also keeps its heartbeat above.
		/// </summary>
		private const string Heartbeat = "heartbeat, longer than thirty characters";

		[Fact]
		public void AnEchoedHeartbeatGradesTheSignal()
		{
			using (ServerConnection connection = new ServerConnection())
			{
				// Echoes every byte back until Receive returns 0, so each heartbeat the client
				// sends comes back to it.
				Task.Run(() =>
				{
					byte[] buffer = new byte[256];
					int read;
					while ((read = connection.Server.Receive(buffer)) > 0)
					{
						connection.Server.Send(buffer, read, SocketFlags.None);
					}
				});
				HeartbeatHandler.Instance.initialize(100, 5, Heartbeat);
				HeartbeatHandler.Instance.startHeartbeat();
				Assert.Equal(Heartbeat, ServerConnection.Next(connection.Messages));
				MessageUtils.SignalStrength signal;
				int ticks = 0;
				// The grade can take several ticks to climb, so up to ten signal reports are read
				// before the assertion decides.
				do
				{
					signal = ServerConnection.Next(connection.Signals);
				}
				while (signal != MessageUtils.SignalStrength.EXCELLENT && ++ticks < 10);
				Assert.Equal(MessageUtils.SignalStrength.EXCELLENT, signal);
			}
		}

		[Theory]
		[InlineData(5)]
		[InlineData(3)]
		public void SilentTicksValidateThenLoseTheConnection(short responseCount)
		{
			using (ServerConnection connection = new ServerConnection())
			{
				HeartbeatHandler.Instance.initialize(100, responseCount, Heartbeat);
				HeartbeatHandler.Instance.startHeartbeat();
				for (int i = 0; i < responseCount; i++)
				{
					Assert.Equal(Status.VALIDATE_CONNECTION, ServerConnection.Next(connection.Statuses));
				}
				Assert.Equal(Status.DISCONNECTED, ServerConnection.Next(connection.Statuses));
				Status again;
				// Once the connection is reported lost, the handler is expected to send no further
				// status within 300 ms.
				Assert.False(connection.Statuses.TryTake(out again, 300));
			}
		}
	}
}
