/*
 * These tests exercise Storage's LoadLocation and SaveLocation extension methods on the file named
 * by Storage.LocationsStorageFile. Most tests delete or overwrite that file first, so each starts
 * from a known state. The tests run one at a time because they share this file. Each stored row is
 * keyed by the control's type name and an optional instance string. A row that doesn't match, or a
 * file whose rows have missing columns, leaves the control where it is.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WhatsMyIP.UtilityCode;
using Xunit;

namespace WhatsMyIP.Tests {
	public class StorageTests {
		[Fact]
		public void WindowComesBackAtItsPlaceAndSize() {
			frmMain first = Forms.ShowMain();
			first.Location = new Point(120, 80);
			first.Size = new Size(400, 360);
			// Closing the form saves its place, and the next ShowMain loads it back.
			first.Close();
			frmMain next = Forms.ShowMain();
			try {
				Assert.Equal(new Point(120, 80), next.Location);
				Assert.Equal(new Size(400, 360), next.Size);
			} finally {
				next.Close();
			}
		}

		[Fact]
		public void FirstStartWritesBlankFileAndKeepsPlace() {
			// Without the file, this load counts as a first start.
			File.Delete(Storage.LocationsStorageFile);
			Button button = new Button { Location = new Point(5, 6), Size = new Size(70, 80) };
			button.LoadLocation();
			// The new file is written as a blank template holding a sample marker, and the button
			// keeps its own values.
			Assert.Contains("%%SAMPLE%%", File.ReadAllText(Storage.LocationsStorageFile));
			Assert.Equal(new Point(5, 6), button.Location);
			Assert.Equal(new Size(70, 80), button.Size);
		}

		[Fact]
		public void MatchesControlNameAndInstance() {
			File.Delete(Storage.LocationsStorageFile);
			// Two rows for the same control type are told apart by their instance strings.
			new Button { Location = new Point(1, 1), Size = new Size(11, 11) }.SaveLocation("a");
			new Button { Location = new Point(2, 2), Size = new Size(22, 22) }.SaveLocation("b");
			Button a = new Button(), b = new Button(), any = new Button();
			a.LoadLocation("a");
			b.LoadLocation("b");
			any.LoadLocation();
			Label other = new Label { Location = new Point(9, 9) };
			// Rows are matched by control type name, and no row says Label, so this control stays
			// at 9,9.
			other.LoadLocation("a");
			Assert.Equal(new Point(1, 1), a.Location);
			Assert.Equal(new Point(2, 2), b.Location);
			// With no instance the first row of that control name matches, whatever its instance.
			Assert.Equal(new Point(1, 1), any.Location);
			Assert.Equal(new Point(9, 9), other.Location);
			// Saving again replaces that instance's row instead of adding one.
			new Button { Location = new Point(3, 3), Size = new Size(33, 33) }.SaveLocation("a");
			// Exactly one row for instance "a" must remain after the second save.
			Assert.Single(Regex.Matches(File.ReadAllText(Storage.LocationsStorageFile), "<Instance>a</Instance>"));
		}

		[Fact]
		public void UnusableFileIsLeftAsItIs() {
			// This file lacks the Instance, LocationY, SizeW and SizeH columns. Saving doesn't
			// rewrite it, and loading doesn't move the button.
			string narrow = "<NewDataSet><Locations><ControlName>Button</ControlName><LocationX>3</LocationX></Locations></NewDataSet>";
			File.WriteAllText(Storage.LocationsStorageFile, narrow);
			Button button = new Button { Location = new Point(5, 6) };
			button.SaveLocation();
			button.LoadLocation();
			Assert.Equal(narrow, File.ReadAllText(Storage.LocationsStorageFile));
			Assert.Equal(new Point(5, 6), button.Location);
			// A matching row whose numbers don't parse leaves the control where it is.
			File.WriteAllText(Storage.LocationsStorageFile, "<NewDataSet><Locations><ControlName>Button</ControlName><Instance /><LocationX>x</LocationX><LocationY>1</LocationY><SizeW>1</SizeW><SizeH>1</SizeH></Locations></NewDataSet>");
			button.LoadLocation();
			Assert.Equal(new Point(5, 6), button.Location);
		}
	}
}
