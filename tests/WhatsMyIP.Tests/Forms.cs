using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Storage.AppGuid reads the entry assembly, which is this test program.
[assembly: Guid("0c7d2a6e-41b5-4f39-8e2d-93a1c6f5b702")]
// The tests share one stored-locations file and the process's default proxy.
[assembly: Xunit.v3.Parallelization(Mode = Xunit.Sdk.ParallelMode.None)]

namespace WhatsMyIP.Tests {
	// Drives frmMain as a person would: shown, its buttons clicked, its events pumped.
	static class Forms {
		public static frmMain ShowMain() {
			frmMain form = new frmMain();
			form.Show();
			Pump(() => form.Text != "Initializing...");
			return form;
		}
		public static void Pump(Func<bool> done, int seconds = 10) {
			DateTime until = DateTime.Now.AddSeconds(seconds);
			while(!done() && DateTime.Now < until) {
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done(), "timed out");
		}
		public static T Get<T>(Control form, string name) where T : Control {
			return (T)form.Controls[name];
		}
		public static BindingList<MyIPInfo> Listed(frmMain form) {
			return (BindingList<MyIPInfo>)Get<DataGridView>(form, "dgvAddresses").DataSource;
		}
		// A loopback port that nothing listens on.
		public static WebProxy Unreachable() {
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			return new WebProxy("127.0.0.1", port);
		}
	}
}
