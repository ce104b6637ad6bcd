/*
 * These tests check MyIPInfo in two ways: built from a given address, and built with no argument,
 * which fetches this machine's details over HTTP. Reply runs a one-reply TCP server on a free
 * loopback port and sets it as the default proxy, so MyIPInfo's request reaches that server
 * whatever URL it asks for. Replies with a missing field, an error status or a number that doesn't
 * parse all give an object whose ToString reads "No IP Address".
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace WhatsMyIP.Tests {
	public class MyIPInfoTests {
		[Fact]
		public void GivenAddressFillsItsFields() {
			MyIPInfo info = new MyIPInfo(IPAddress.Parse("8.8.8.8"));
			Assert.Equal(IPAddress.Parse("8.8.8.8"), info.Address);
			Assert.Equal("US", info.CountryCode);
			Assert.Equal("United States", info.Country);
			// Latitude is stored in Y and longitude in X.
			Assert.Equal(37.751f, info.LatLong.Y);
			Assert.Equal(-97.822f, info.LatLong.X);
			Assert.Equal("0", info.Metro);
			Assert.Equal("1000", info.Area);
		}

		[Fact]
		public void RepliesAreReadOrRefused() {
			MyIPInfo info = Reply("\"198.51.100.7\",\"US\",\"United States\",\"DC\",\"District of Columbia\",\"Washington, D.C.\",\"20001\",\"38.9\",\"-77.03\",\"511\",\"202\"\r\n");
			Assert.Equal(IPAddress.Parse("198.51.100.7"), info.Address);
			Assert.Equal("Washington, D.C.", info.City);
			Assert.Equal("202", info.Area);
			// This reply has ten fields, one fewer than the accepted reply above.
			Assert.Equal("No IP Address", Reply("\"198.51.100.7\",\"US\",\"United States\",\"DC\",\"District of Columbia\",\"Washington\",\"20001\",\"38.9\",\"-77.03\",\"511\"").ToString());
			// A host the service can't find is answered with 404.
			Assert.Equal("No IP Address", Reply("Not Found", "404 Not Found").ToString());
			// Here the latitude field is text, not a number.
			Assert.Equal("No IP Address", Reply("\"198.51.100.7\",\"US\",\"United States\",\"DC\",\"District of Columbia\",\"Washington\",\"20001\",\"north\",\"-77.03\",\"511\",\"202\"").ToString());
		}

		// Asks for this machine's address through a one-reply service on loopback.
		static MyIPInfo Reply(string body, string status = "200 OK") {
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Thread server = new Thread(() => {
				using(TcpClient client = listener.AcceptTcpClient()) {
					NetworkStream stream = client.GetStream();
					byte[] request = new byte[4096];
					// The request is read only to drain it; its content is not checked.
					stream.Read(request, 0, request.Length);
					// The body is ASCII, so its character count equals the Content-Length byte
					// count. The server closes the connection after this one reply.
					byte[] reply = Encoding.ASCII.GetBytes(String.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n{2}", status, body.Length, body));
					stream.Write(reply, 0, reply.Length);
				}
			});
			server.Start();
			IWebProxy service = WebRequest.DefaultWebProxy;
			try {
				WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
				// The constructor runs before the finally block restores the proxy.
				return new MyIPInfo();
			} finally {
				WebRequest.DefaultWebProxy = service;
				// Joining waits until the reply has been written, before the listener stops.
				server.Join();
				listener.Stop();
			}
		}
	}
}
