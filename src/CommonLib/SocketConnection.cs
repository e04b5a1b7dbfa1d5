/*
 * Keeps one TCP connection to SocketUtils.Host and Port: ConnectSocket connects asynchronously, a
 * dedicated thread reads and decodes UTF-8 and splits it on MessageUtils.Delimiter into messages
 * for the receiver from setMessageReceiver, and sendMessage queues delimited text sent one
 * asynchronous send at a time. The connectionStatus field is shared by these paths: the receiver
 * loop runs only while it is CONNECTED, and FORCE_CLOSE marks a deliberate close so that the
 * errors it causes are not reported as a loss. Callbacks run on whichever thread triggers them,
 * not on Unity's main thread.
 */
namespace CommonLib
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;
	using UnityEngine;

	public class SocketConnection
	{
		private static readonly SocketConnection instance = new SocketConnection();

		private MessageUtils.SignalStrengthReceiver signalStrengthReceiver;
		private MessageUtils.ConnectionStatusReceiver connStatusReceiver;
		private MessageUtils.MessageReceiver messageReceiver;
		private Socket socket;
		/// <summary>
		/// Starts as NONE, so IsConnected is false until the first successful connect.
		/// </summary>
		private MessageUtils.ConnectionStatus connectionStatus = MessageUtils.ConnectionStatus.NONE;
		private readonly List<byte[]> sendingMessageList = new List<byte[]>();
		private bool processingSendMessage = false;
		private string messageData = "";
		private Thread receiverThread = null;
		/// <summary>
		/// The number of bytes each blocking read waits for; more may follow from what is already
		/// buffered.
		/// </summary>
		private int headerSize = 5;

		private SocketConnection()
		{
		}

		public static SocketConnection Instance
		{
			get { return instance; }
		}

		public bool IsConnected
		{
			get { return connectionStatus == MessageUtils.ConnectionStatus.CONNECTED; }
		}

		/// <summary>
		/// Both receivers are replaced on every call, even one that then fails; a failure here, or
		/// no network reachability, goes through ConnectionLost instead of throwing.
		/// </summary>
		public void ConnectSocket(MessageUtils.ConnectionStatusReceiver connStatusReceiver, MessageUtils.SignalStrengthReceiver strengthReceiver)
		{
			this.connStatusReceiver = connStatusReceiver;
			signalStrengthReceiver = strengthReceiver;
			try
			{
				if (socket != null)
				{
					if (socket.Connected)
					{
						socket.Disconnect(false);
					}
					socket.Dispose();
					socket = null;
				}
				IPHostEntry hostEntry = Dns.GetHostEntry(SocketUtils.Host);
				IPAddress address = hostEntry.AddressList[0];
				socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs();
				connectArgs.RemoteEndPoint = new IPEndPoint(address, SocketUtils.Port);
				connectArgs.Completed += socketConnectComplete;
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					Debug.Log(GetType().Name + " : No Internet Connection in connectSocket()");
					ConnectionLost();
				}
				else
				{
					socket.ConnectAsync(connectArgs);
				}
			}
			catch (Exception e)
			{
				Debug.Log(GetType().Name + " : Connection Error in connectSocket() : " + e.Message);
				ConnectionLost();
			}
		}

		private void socketConnectComplete(object sender, SocketAsyncEventArgs eventArgs)
		{
			try
			{
				if (eventArgs.SocketError == SocketError.Success)
				{
					Debug.Log(GetType().Name + " : Connection Established : " + eventArgs.RemoteEndPoint?.ToString());
					// CONNECTED must be set before the thread starts, since its loop exits at once
					// under any other status.
					connectionStatus = MessageUtils.ConnectionStatus.CONNECTED;
					if (receiverThread != null)
					{
						receiverThread.Abort();
					}
					receiverThread = new Thread(StartMessageReceiverThread);
					receiverThread.Start();
					sendSocketConnectionStatus(connectionStatus);
				}
				else
				{
					Debug.LogError(GetType().Name + " : Connection Failed : " + eventArgs.RemoteEndPoint?.ToString() + " : " + eventArgs.SocketError + " : " + eventArgs.UserToken?.ToString());
					ConnectionLost();
				}
			}
			catch (Exception e)
			{
				Debug.LogError(GetType().Name + " : SocketConnectException : " + e.Message);
				ConnectionLost();
			}
		}

		public void sendSocketConnectionStatus(MessageUtils.ConnectionStatus status)
		{
			connStatusReceiver?.Invoke(status);
		}

		public void setSignalStrength(MessageUtils.SignalStrength state)
		{
			signalStrengthReceiver?.Invoke(state);
		}

		public void closeSocket()
		{
			try
			{
				// Set first so the receiver thread, whose blocked read fails once the socket shuts
				// down, sees FORCE_CLOSE and does not call ConnectionLost.
				connectionStatus = MessageUtils.ConnectionStatus.FORCE_CLOSE;
				if (receiverThread != null)
				{
					receiverThread.Abort();
				}
				messageReceiver = null;
				messageData = "";
				HeartbeatHandler.Instance.stopHeartbeat();
				socket.Shutdown(SocketShutdown.Both);
				socket.Disconnect(false);
			}
			catch (Exception e)
			{
				Debug.LogWarning(GetType().Name + " : closeSocket() : " + e.Message);
			}
			// Outside the try, so FORCE_CLOSE is reported even when the cleanup throws.
			sendSocketConnectionStatus(connectionStatus);
		}

		/// <summary>
		/// Leaves the socket object in place for ConnectSocket to dispose on the next connect;
		/// setting DISCONNECTED also ends the receiver loop at its next check.
		/// </summary>
		public void ConnectionLost()
		{
			connectionStatus = MessageUtils.ConnectionStatus.DISCONNECTED;
			// The receiver thread calls this itself on a socket error, and then returns on its own.
			if (receiverThread != null && receiverThread != Thread.CurrentThread)
			{
				receiverThread.Abort();
			}
			// The message receiver is cleared, so callers must set it again after reconnecting.
			messageReceiver = null;
			messageData = "";
			HeartbeatHandler.Instance.stopHeartbeat();
			setSignalStrength(MessageUtils.SignalStrength.DISCONNECTED);
			sendSocketConnectionStatus(connectionStatus);
		}

		public void sendMessage(string message, bool isHeartbeat = false)
		{
			if (!isHeartbeat)
			{
				Debug.Log(GetType().Name + " : Sending " + message);
			}
			// Each queued message carries its own trailing delimiter, matching how
			// receivedDataChunk splits incoming text.
			byte[] data = CommonUtils.stringToByteArray(message + MessageUtils.Delimiter);
			lock (sendingMessageList)
			{
				sendingMessageList.Add(data);
			}
			sendNextMessage();
		}

		/// <summary>
		/// Only one send is in flight at a time; the rest wait in FIFO order. The caller, the
		/// heartbeat timer and the send completions all come here, so the list is locked.
		/// </summary>
		private void sendNextMessage()
		{
			lock (sendingMessageList)
			{
				// The lock is reentrant, so the nested sendNextMessage that pushMessage makes on
				// this thread after a synchronous send does not deadlock.
				if (!processingSendMessage && sendingMessageList.Count > 0)
				{
					processingSendMessage = true;
					byte[] data = sendingMessageList[0];
					sendingMessageList.RemoveAt(0);
					pushMessage(data);
				}
			}
		}

		private void pushMessage(byte[] data)
		{
			SocketAsyncEventArgs sendArgs = new SocketAsyncEventArgs();
			sendArgs.SetBuffer(data, 0, data.Length);
			sendArgs.Completed += messageSendCallback;
			// Starts true so that, after an exception, the synchronous-completion branch below
			// does not run.
			bool sendPending = true;
			try
			{
				sendPending = socket.SendAsync(sendArgs);
			}
			catch (Exception e)
			{
				Debug.LogError(GetType().Name + " : sendMessage() : " + e.Message);
				// The message is dropped; the next one is sent by the next sendMessage.
				processingSendMessage = false;
				ConnectionLost();
			}
			// SendAsync returns false when it finished synchronously, and then Completed is not
			// raised, so the queue is advanced here instead.
			if (!sendPending)
			{
				processingSendMessage = false;
				sendNextMessage();
			}
		}

		private void messageSendCallback(object sender, SocketAsyncEventArgs eventArgs)
		{
			try
			{
				// A failed send is only logged; the queue still moves on to the next message.
				if (eventArgs.SocketError != SocketError.Success)
				{
					Debug.LogWarning(GetType().Name + " : Sending message failed : " + eventArgs.SocketError);
				}
			}
			catch (Exception e)
			{
				Debug.LogError(GetType().Name + " : sendCallback() : " + e.Message);
				ConnectionLost();
			}
			processingSendMessage = false;
			sendNextMessage();
		}

		public void setMessageReceiver(MessageUtils.MessageReceiver messageReceiver)
		{
			this.messageReceiver = messageReceiver;
		}

		/// <summary>
		/// Waits for up to headerSize bytes, then reads whatever else is already buffered, and
		/// passes the text on.
		/// </summary>
		private void StartMessageReceiverThread()
		{
			messageData = "";
			// Keeps the bytes of a UTF-8 character split between two reads until its rest arrives.
			Decoder decoder = Encoding.UTF8.GetDecoder();
			// Status is checked once per read, so a thread blocked in Receive leaves only when
			// that read returns or fails.
			while (connectionStatus == MessageUtils.ConnectionStatus.CONNECTED)
			{
				try
				{
					// Receive may return fewer bytes than the buffer holds, so only its count is
					// used.
					byte[] header = new byte[headerSize];
					int received = socket.Receive(header);
					// Receive returns no bytes once the server has closed the connection.
					if (received == 0)
					{
						throw new SocketException((int)SocketError.Disconnecting);
					}
					int available = socket.Available;
					// For example, with 12 bytes waiting, the first Receive returns 5, Available
					// is 7, and the array holds all 12.
					byte[] data = new byte[received + available];
					Buffer.BlockCopy(header, 0, data, 0, received);
					if (available > 0)
					{
						received += socket.Receive(data, received, available, SocketFlags.None);
					}
					char[] text = new char[decoder.GetCharCount(data, 0, received)];
					decoder.GetChars(data, 0, received, text, 0);
					// Runs on this thread, so the message receiver is invoked here too.
					receivedDataChunk(new string(text));
				}
				catch (SocketException e)
				{
					Debug.LogWarning(GetType().Name + " : startReceiver() : " + e.Message + " : " + e.StackTrace);
					// After closeSocket the error is expected, and closeSocket reports the status
					// itself.
					if (connectionStatus != MessageUtils.ConnectionStatus.FORCE_CLOSE)
					{
						ConnectionLost();
					}
					return;
				}
				catch (Exception e)
				{
					Debug.LogWarning(GetType().Name + " : startReceiver() : " + e.Message + " : " + e.StackTrace);
					// An abort comes from ConnectionLost, closeSocket or a new connection, which report
					// for themselves.
					if (connectionStatus != MessageUtils.ConnectionStatus.FORCE_CLOSE && !(e is ThreadAbortException))
					{
						ConnectionLost();
					}
					return;
				}
			}
		}

		private void receivedDataChunk(string messageChunk)
		{
			messageData += messageChunk;
			// Any chunk over 30 characters marks the heartbeat as answered, whether or not it
			// holds a full message.
			if (messageChunk.Length > 30)
			{
				HeartbeatHandler.Instance.gotResponse();
			}
			// Delivers every complete message and keeps the unfinished tail: with the default
			// delimiter, "a&&&&b&&&&c" yields "a" then "b" and leaves "c" for the next chunk; two
			// adjacent delimiters yield an empty message.
			while (messageData.Contains(MessageUtils.Delimiter))
			{
				int delimiterIndex = messageData.IndexOf(MessageUtils.Delimiter, StringComparison.Ordinal);
				string message = messageData.Substring(0, delimiterIndex);
				messageData = messageData.Substring(delimiterIndex + MessageUtils.Delimiter.Length);
				messageReceived(message);
			}
		}

		private void messageReceived(string message)
		{
			messageReceiver?.Invoke(message);
		}
	}
}
