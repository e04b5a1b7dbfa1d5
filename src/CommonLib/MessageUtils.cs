/*
 * Holds the framing delimiter, and the enums and delegate types that SocketConnection uses to
 * report status, strength and messages.
 */
namespace CommonLib
{
	public class MessageUtils
	{
		private static string delimiter = "&&&&";

		public static string Delimiter
		{
			get { return delimiter; }
			// Both ends must use the same delimiter; SocketConnection reads it on each send and on
			// each split.
			set { delimiter = value; }
		}

		public enum ConnectionStatus
		{
			CONNECTED = 0,
			DISCONNECTED = 1,
			FORCE_CLOSE = 2,
			VALIDATE_CONNECTION = 3,
			NONE = 4
		}

		public enum SignalStrength
		{
			EXCELLENT = 0,
			GOOD = 1,
			MEDIUM = 2,
			POOR = 3,
			DISCONNECTED = 4
		}

		public delegate void ConnectionStatusReceiver(ConnectionStatus status);
		public delegate void MessageReceiver(string payload);
		public delegate void SignalStrengthReceiver(SignalStrength signalStrength);
	}
}
