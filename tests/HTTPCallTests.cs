/*
 * Runs MakeHTTPCall against an HttpListener on a free loopback port. One test checks the request
 * that goes out and the reply handed to the callback; the other checks that a call nobody answers
 * is logged and never called back.
 */
namespace CommonLib.Tests
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading.Tasks;
	using Xunit;

	public class HTTPCallTests
	{
		/// <summary>
		/// Binding port 0 lets the system pick a free port, and the probe is stopped so the
		/// listener, or in the failing test nobody, takes it; HttpListener prefixes need the
		/// trailing slash.
		/// </summary>
		private static string FreeUrl()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return "http://127.0.0.1:" + port + "/";
		}

		[Fact]
		public async Task PostsTheDataAsJsonAndPassesTheUtf8ReplyOn()
		{
			string url = FreeUrl();
			HttpListener server = new HttpListener();
			server.Prefixes.Add(url);
			server.Start();
			try
			{
				// Serves one request off the test thread and returns the method, content type and
				// body it saw, replying with that body wrapped in another object.
				Task<string> request = Task.Run(() =>
				{
					HttpListenerContext context = server.GetContext();
					string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					string got = context.Request.HttpMethod + " " + context.Request.ContentType + " " + body;
					byte[] reply = Encoding.UTF8.GetBytes("{\"got\": " + body + "}");
					context.Response.OutputStream.Write(reply, 0, reply.Length);
					context.Response.Close();
					return got;
				});
				object response = null;
				new HTTPCall();
				HTTPCall.Instance.MakeHTTPCall(new Dictionary<string, object> { { "name", "José" }, { "score", 12 } }, url, data => response = data);
				Assert.Equal("POST application/json {\"name\":\"José\",\"score\":12}", await request);
				Assert.Equal("{\"got\": {\"name\":\"José\",\"score\":12}}", response);
			}
			finally
			{
				server.Close();
			}
		}

		[Fact]
		public void AFailedCallIsLoggedAndNeverCallsBack()
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			bool called = false;
			try
			{
				new HTTPCall();
				HTTPCall.Instance.MakeHTTPCall(new Dictionary<string, object>(), FreeUrl(), data => called = true);
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.False(called);
			Assert.Contains("HTTP Exception : ", log.ToString());
		}
	}
}
