using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace WhatsMyIP.Tests {
	public class SingleInstanceTests {
		[Fact]
		public void SecondStartEndsAndFirstKeepsRunning() {
			StringBuilder firstSaid = new StringBuilder(), secondSaid = new StringBuilder();
			Process first = Start(firstSaid);
			try {
				// The first copy has its window once it has asked for its address.
				Forms.Pump(() => Said(firstSaid).Contains("GET http://freegeoip.net/csv"), 120);
				Process second = Start(secondSaid);
				Assert.True(second.WaitForExit(60 * 1000), "the second start kept running");
				Assert.Contains("User32 stand-in: ShowWindow", Said(secondSaid));
				Assert.False(first.HasExited);
				Assert.Single(Process.GetProcessesByName("WhatsMyIP"));
			} finally {
				foreach(Process copy in Process.GetProcessesByName("WhatsMyIP")) {
					copy.Kill();
				}
				first.WaitForExit(10 * 1000);
			}
		}

		// Starts the program as the README does.
		static Process Start(StringBuilder said) {
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while(!File.Exists(Path.Combine(root, "run.sh"))) {
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			}
			ProcessStartInfo start = new ProcessStartInfo("bash", "run.sh start") {
				WorkingDirectory = root, UseShellExecute = false,
				RedirectStandardOutput = true, RedirectStandardError = true
			};
			// The start sets its own proxy for the program alone; the build must not have one.
			start.EnvironmentVariables.Remove("http_proxy");
			Process process = new Process { StartInfo = start };
			DataReceivedEventHandler keep = (sender, e) => { lock(said) { said.AppendLine(e.Data); } };
			process.OutputDataReceived += keep;
			process.ErrorDataReceived += keep;
			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			return process;
		}
		static string Said(StringBuilder said) {
			lock(said) { return said.ToString(); }
		}
	}
}
