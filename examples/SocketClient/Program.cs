namespace SocketClient
{
	using System;
	using CommonLib;

	/// <summary>
	/// Connects to HOST PORT, prints what the connection reports and sends each line read from
	/// standard input; closes the socket at the end of input.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.WriteLine("usage: SocketClient HOST PORT");
				return;
			}
			SocketUtils.Host = args[0];
			SocketUtils.Port = int.Parse(args[1]);
			// Longer than 30 characters, so the server's echo of it counts as the heartbeat reply.
			HeartbeatHandler.Instance.initialize(1000, 5, "heartbeat from the SocketClient example");
			SocketConnection.Instance.setMessageReceiver(message => Console.WriteLine("message: " + message));
			SocketConnection.Instance.ConnectSocket(status =>
			{
				Console.WriteLine("status: " + status);
				if (status == MessageUtils.ConnectionStatus.CONNECTED)
				{
					HeartbeatHandler.Instance.startHeartbeat();
				}
			}, signal => Console.WriteLine("signal: " + signal));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				SocketConnection.Instance.sendMessage(line);
			}
			SocketConnection.Instance.closeSocket();
		}
	}
}
