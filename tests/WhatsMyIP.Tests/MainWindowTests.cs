/*
 * These tests open frmMain through Forms.ShowMain, find its controls by name, and make the lookup
 * service unreachable by pointing the process-wide WebRequest.DefaultWebProxy at a closed loopback
 * port. Every test restores that proxy in a finally block, because the proxy is shared by every
 * test in the process. LoseAndRegain runs the same lose-then-regain sequence for two callers: one
 * pumps events until the form's own recheck updates the count, and the other clicks Check Now and
 * asserts at once.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace WhatsMyIP.Tests {
	// frmMain against the geolocation stand-in, which answers 127.0.0.1 for this machine.
	public class MainWindowTests {
		static readonly IPAddress Here = IPAddress.Loopback;

		[Fact]
		public void ShownListsFirstAddress() {
			frmMain form = Forms.ShowMain();
			try {
				Assert.Equal("127.0.0.1", form.Text);
				// Assert.Single both checks that there is exactly one entry and returns it.
				Assert.Equal(Here, Assert.Single(Forms.Listed(form)).Address);
				Assert.Equal("Current IP:\t127.0.0.1", Forms.Get<TextBox>(form, "tbDetails").Lines[0]);
				// An empty label means no change has been counted yet.
				Assert.Equal("", Forms.Get<Label>(form, "labChanges").Text);
			} finally {
				form.Close();
			}
		}

		[Fact]
		public void RecheckListsEachChange() {
			frmMain form = Forms.ShowMain();
			Label changes = Forms.Get<Label>(form, "labChanges");
			try {
				// Nothing is clicked here, so the count can only reach each value through a
				// recheck the form starts by itself. Pump allows up to 10 seconds for each step.
				LoseAndRegain(form, count => Forms.Pump(() => changes.Text == count));
			} finally {
				form.Close();
			}
		}

		[Fact]
		public void CheckNowListsFreshLookup() {
			frmMain form = Forms.ShowMain();
			Label changes = Forms.Get<Label>(form, "labChanges");
			Button checkNow = Forms.Get<Button>(form, "butCheckNow");
			try {
				// The same answer is no change.
				checkNow.PerformClick();
				// Nothing is pumped after the click, so the click must finish its lookup before it
				// returns.
				Assert.Equal("", changes.Text);
				Assert.Single(Forms.Listed(form));
				LoseAndRegain(form, count => {
					checkNow.PerformClick();
					Assert.Equal(count, changes.Text);
				});
			} finally {
				form.Close();
			}
		}

		// Losing the service and getting it back are two changes, each listed first. check makes
		// one check and ends once the count reads what it is given.
		static void LoseAndRegain(frmMain form, Action<string> check) {
			IWebProxy service = WebRequest.DefaultWebProxy;
			try {
				WebRequest.DefaultWebProxy = Forms.Unreachable();
				check("Changes: 1");
				// Index 0 is the newest entry. A failed lookup is listed as IPAddress.None.
				Assert.Equal(IPAddress.None, Forms.Listed(form)[0].Address);
				Assert.Equal(new[] { "No Connection" }, Forms.Get<TextBox>(form, "tbDetails").Lines);
				WebRequest.DefaultWebProxy = service;
				check("Changes: 2");
				Assert.Equal(Here, Forms.Listed(form)[0].Address);
				// The three entries are the first address, the failure and the regained address.
				Assert.Equal(3, Forms.Listed(form).Count);
			} finally {
				// The proxy is restored even when an assertion throws, so later tests reach the
				// service.
				WebRequest.DefaultWebProxy = service;
			}
		}

		[Fact]
		public void ClearEmptiesListAndCount() {
			frmMain form = Forms.ShowMain();
			Label changes = Forms.Get<Label>(form, "labChanges");
			Button checkNow = Forms.Get<Button>(form, "butCheckNow");
			IWebProxy service = WebRequest.DefaultWebProxy;
			try {
				WebRequest.DefaultWebProxy = Forms.Unreachable();
				checkNow.PerformClick();
				// Clear is pressed after one failed lookup has become the newest entry.
				Forms.Get<Button>(form, "butClear").PerformClick();
				Assert.Equal("", changes.Text);
				// After Clear, only that last entry remains, and the count label is blank.
				Assert.Equal(IPAddress.None, Assert.Single(Forms.Listed(form)).Address);
				// The count starts again from nothing.
				WebRequest.DefaultWebProxy = service;
				checkNow.PerformClick();
				// The count restarts at 1, not 2.
				Assert.Equal("Changes: 1", changes.Text);
			} finally {
				WebRequest.DefaultWebProxy = service;
				form.Close();
			}
		}
	}
}
