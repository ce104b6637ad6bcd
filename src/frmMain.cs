using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System;
using WhatsMyIP.UtilityCode;

namespace WhatsMyIP {
	public partial class frmMain : Form {
		
		private MyIPInfo lastIP = null;
		private BindingList<MyIPInfo> listIPs = new BindingList<MyIPInfo>();
		private int changes = 0;
		
		public frmMain() {
			InitializeComponent(); // Plain Initialization
		}
		#region Designer Events
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
			// Holding Shift while closing leaves the stored position untouched.
			if((ModifierKeys & Keys.Shift) == 0) { // Disable saving when holding shift.
				this.SaveLocation(); // Save the location when we leave.
			}
		}
		private void frmMain_Load(object sender, EventArgs e) {
			if((ModifierKeys & Keys.Shift) == 0) {  // Disable Loading when holding shift.
				this.LoadLocation();
			}
		}

		private void frmMain_Shown(object sender, EventArgs e) {
			lastIP = new MyIPInfo();
			this.Text = lastIP.Address.ToString();
			// The first result is shown and listed without raising the change count.
			SetNewIP(lastIP); // Update once. (to get location).
			dgvAddresses.DataSource = listIPs; // Copy the Binding List to the Data Grid View.

			// A Windows Forms timer ticks on the UI thread, so the handler may touch controls.
			// Each check blocks the window while the download runs.
			Timer checkIP = new Timer();
			checkIP.Interval = 5*1000; // Check every 5 Seconds
			checkIP.Tick += checkIP_Tick;
			checkIP.Start(); // Start checking.
		}

		private void checkIP_Tick(object sender, EventArgs e) { // Do the check
			GetIPInfo();
		}
		
		private void butClear_Click(object sender, EventArgs e) { // Clear the list.
			listIPs.Clear();
			labChanges.Text = "";
			changes = 0;
			// Re-adding the current address keeps the list and the details box from being empty
			// after a clear.
			SetNewIP(lastIP); // Stop the window from being blank.
		}
		private void butCheckNow_Click(object sender, EventArgs e) {
			Cursor = Cursors.WaitCursor; // Let the user know this isn't our response.
			MyIPInfo ip = new MyIPInfo();
			if(!ip.Address.Equals(lastIP.Address)) { // Changed since last time.
				changes++;
				labChanges.Text = String.Format("Changes: {0}", changes);
				SetNewIP(ip);
			}
			Cursor = Cursors.Default;
		}
		private void GetIPInfo() {
			// Let the user know this isn't our response.
			Cursor = Cursors.WaitCursor;
			// Get the new details.
			MyIPInfo ip = new MyIPInfo();
			// Only a different address counts as a change. A failed lookup yields None, so losing
			// or regaining the connection also counts.
			if(!ip.Address.Equals(lastIP.Address)) { // Changed since last time.
				changes++;
				labChanges.Text = String.Format("Changes: {0}", changes);
				SetNewIP(ip);
			}
			Cursor = Cursors.Default;
		}
		private void SetNewIP(MyIPInfo ip) {
			// Show the details in the Changes Log Textbox.
			lastIP = ip;
			// The newest entry goes to index 0, so the grid lists the latest address first.
			listIPs.Insert(0, ip);
			// Ok, collect the details.
			List<string> details = new List<string>();

			// Check we actually have a network connection.
			if(ip.Address == IPAddress.None) {
				details.Add("No Connection");
			} else {
				// Ok, Network is present!
				details.Add(String.Format("Current IP:\t{0}", ip.Address));
				details.Add(String.Format("Changed at:\t{0}", ip.Timestamp.ToString("yyyy/MM/dd HH:mm:ss")));
				if(!String.IsNullOrWhiteSpace(ip.City))		details.Add(String.Format("City:\t\t{0}", ip.City));
				if(!String.IsNullOrWhiteSpace(ip.Region))	details.Add(String.Format("Region:\t\t{0}", ip.Region));
				if(!String.IsNullOrWhiteSpace(ip.Country))	details.Add(String.Format("Country:\t\t{0}", ip.Country));
				// LatLong.Y is latitude and X is longitude, so Y is printed first.
				details.Add(String.Format("Location:\t\t({0:0.0000}, {1:0.0000})", ip.LatLong.Y, ip.LatLong.X));  //Lat, Long (not Long/Lat --.--)
			}

			tbDetails.Lines = details.ToArray(); // Show the info.
		}
		#endregion
	}
}
