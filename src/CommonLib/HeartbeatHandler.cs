/*
 * Runs a repeating timer over a sliding window of heartbeat outcomes: each tick records whether
 * gotResponse was called since the previous tick, asks SignalStrengthLogic for a strength, reports
 * it through SocketConnection, then either sends the heartbeat message or calls ConnectionLost.
 * initialize sets the interval, window size and message, and only while stopped. Ticks run on a
 * thread-pool thread, while gotResponse is called from the socket receiver thread.
 */
namespace CommonLib
{
	using System.Timers;

	public class HeartbeatHandler
	{
		private static HeartbeatHandler instance = new HeartbeatHandler();

		private bool[] pingList;
		private short responseCount = 5;
		private bool runningHearbeat = false;
		private string heartbeatRequest = "";
		private bool responseReceived = false;
		private Timer heartbeatTimer = null;

		private HeartbeatHandler()
		{
			instance = this;
			pingList = new bool[responseCount];
			heartbeatTimer = new Timer();
			// The outcome is recorded before responseReceived is cleared, so a response that
			// arrives between two ticks counts for the later tick.
			heartbeatTimer.Elapsed += (sender, e) =>
			{
				setPingList();
				responseReceived = false;
				checkConnection();
			};
			heartbeatTimer.Stop();
		}

		public static HeartbeatHandler Instance
		{
			get { return instance; }
		}

		public static void clearInstance()
		{
			instance.stopHeartbeat();
			instance = null;
		}

		/// <summary>
		/// Ignored while running. The ping list gets responseCount slots.
		/// </summary>
		public void initialize(short intervalInMiliSeconds, short responseCount, string heartBeatMessage)
		{
			// responseCount must be at least 1, since setPingList writes slot responseCount - 1.
			if (!runningHearbeat)
			{
				this.responseCount = responseCount;
				pingList = new bool[responseCount];
				resetPingList();
				heartbeatTimer.Interval = intervalInMiliSeconds;
				heartbeatRequest = heartBeatMessage;
			}
		}

		public void SetHeartbeat(string heartBeatMessage)
		{
			heartbeatRequest = heartBeatMessage;
		}

		public void startHeartbeat()
		{
			if (!runningHearbeat)
			{
				runningHearbeat = true;
				heartbeatTimer.Start();
			}
		}

		public void stopHeartbeat()
		{
			resetPingList();
			runningHearbeat = false;
			if (heartbeatTimer != null)
			{
				heartbeatTimer.Stop();
			}
		}

		public void gotResponse()
		{
			responseReceived = true;
		}

		private void setPingList()
		{
			// Each slot moves one place toward index 0, dropping the oldest outcome, and the
			// newest goes at the end; with five slots, all true plus a miss becomes [T,T,T,T,F].
			int lastIndex = responseCount - 1;
			for (int i = 0; i < lastIndex; i++)
			{
				pingList[i] = pingList[i + 1];
			}
			pingList[lastIndex] = responseReceived;
			if (!responseReceived)
			{
				SocketConnection.Instance.sendSocketConnectionStatus(MessageUtils.ConnectionStatus.VALIDATE_CONNECTION);
			}
		}

		private void checkConnection()
		{
			MessageUtils.SignalStrength strength = SignalStrengthLogic.getSignalStrength(pingList);
			SocketConnection.Instance.setSignalStrength(strength);
			if (strength == MessageUtils.SignalStrength.DISCONNECTED)
			{
				SocketConnection.Instance.ConnectionLost();
			}
			else
			{
				SocketConnection.Instance.sendMessage(heartbeatRequest, true);
			}
		}

		/// <summary>
		/// Marks every slot as answered.
		/// </summary>
		private void resetPingList()
		{
			responseReceived = false;
			if (pingList != null)
			{
				for (int i = 0; i < pingList.Length; i++)
				{
					pingList[i] = true;
				}
			}
		}
	}
}
