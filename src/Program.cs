using System;
using System.Windows.Forms;
using WhatsMyIP.UtilityCode;

namespace WhatsMyIP {
	/// <summary>
	/// Standard ProgramClass.
	/// </summary>
	static class Program {
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			// This ends the process when another one with the same name is running, so it has to
			// run before any window is created.
			System.Diagnostics.Process.GetCurrentProcess().SingleInstance();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new frmMain());
		}
	}
	
	/// <summary>
	/// Timestamp class for holding the dates we built our System.
	/// </summary>
	public static class Timestamp {
		/// <summary>
		/// This is a fixed tick count baked in at build time.
		/// </summary>
		public static DateTime BuildAt { get { return new DateTime(635109510646224973);} }
        public static string TimeStampedBy { get { return "GenerateTimeStampFile V1.0"; } }
	}
}
