using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data;
using System.Xml;

namespace WhatsMyIP.UtilityCode {
	/// <summary>
	/// Responsible for saving, loading, and generating various storage locations
	/// for this program.
	/// </summary>
	public static class Storage {
		[DllImport("User32", CharSet = CharSet.Auto)]
		private static extern int SetForegroundWindow(IntPtr hwnd);
		
		[DllImport("User32.DLL")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		private const int SW_RESTORE = 9;
		
		/// <summary>
		/// Gets the Global Application ID for this assembly.
		/// </summary>
		public static Guid AppGuid {
			get {
				Assembly currentEntry = Assembly.GetEntryAssembly();
				object[] attributes = currentEntry.GetCustomAttributes(typeof(GuidAttribute), true);
				// This throws when the entry assembly carries no GuidAttribute.
				return new Guid(((GuidAttribute)attributes[0]).Value);
			}
		}
		/// <summary>
		/// Gets the Guid of the current Assembly. (May be different from the Application One.
		/// </summary>
		public static Guid AssemblyGuid {
			get {
				Assembly current = Assembly.GetExecutingAssembly();
				object[] attributes = current.GetCustomAttributes(typeof(GuidAttribute), true);
				return new Guid(((GuidAttribute)attributes[0]).Value);
			}
		}
		
		/// <summary>
		/// Returns & Checks General Paths.
		/// </summary>
		public static string UserDataFolder {
			get {
				string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				// The "B" format wraps the GUID in braces and ToUpper makes it upper case. The
				// trailing backslash lets file names be appended directly, as the static
				// constructor does.
				string dir = string.Format(@"{0}\{1}\",appDataFolder,AppGuid.ToString("B").ToUpper());
				return CheckDir(dir);
			}

		}
		/// <summary>
		/// Returns & Checks General Paths.
		/// </summary>
		public static string UserRoamingDataFolder {
			get {
				string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				string dir = string.Format(@"{0}\{1}\",appDataFolder,AppGuid.ToString("B").ToUpper());
				return CheckDir(dir);
			}
		}
		/// <summary>
		/// Returns & Checks General Paths.
		/// </summary>
		public static string AllUsersDataFolder {
			get {
				string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				string dir = string.Format(@"{0}\{1}\",appDataFolder,AppGuid.ToString("B").ToUpper());
				return CheckDir(dir);
			}
		}
		
		/// <summary>
		/// Location of the form locations file.
		/// </summary>
		public static string LocationsStorageFile { get; private set; }
		
		/// <summary>
		/// Static constructor sets up static variables.
		/// </summary>
		static Storage() {
			// This runs once, before the first use of Storage, and creates the data folder as a
			// side effect of reading UserDataFolder.
			LocationsStorageFile = string.Format(@"{0}control.storage.locations",UserDataFolder);
		}
		
		/// <summary>
		/// Saves the location of the form on the screen.
		/// </summary>
		/// <param name="control">The Control/Form to save the location of.</param>
		/// <param name="instance">The form  instance to load the location of.</param>
		public static void SaveLocation(this Control control, string instance = null) {
			string controlType = control.GetType().Name;
			if (!File.Exists(LocationsStorageFile)) {
				CreateBlankLocationFile();
			}
			DataTable locationsTable = ReadXML(LocationsStorageFile);
			// A file without the six columns is read but never rewritten, so its stored positions
			// are left as they are.
			if(locationsTable.Columns.Count >= 6) {
				// Variables for speed
				bool checkInstance = !string.IsNullOrWhiteSpace(instance);
				DataRow row = locationsTable.NewRow();
				row["ControlName"] = controlType;
				row["Instance"] = instance ?? "";
				// find a row that has the same control name & [instance] as what we are saving.
				foreach(DataRow checkRow in locationsTable.Rows) {
					// With no instance given, the first row with the same type name matches
					// whatever its instance is. Only that first match is removed. The break also
					// stops the loop from enumerating a collection it has just changed.
					if(checkRow["ControlName"] as string == controlType &&
					   (!checkInstance || // Just do this to skip the second section when we don't need to check it.
					    (checkRow["Instance"] as string	== instance)
					  )) {
						locationsTable.Rows.Remove(checkRow);
						break;
					}
				}
				row["LocationX"] = control.Location.X;
				row["LocationY"] = control.Location.Y;
				row["SizeW"] = control.Size.Width;
				row["SizeH"] = control.Size.Height;
				// The saved row goes to the end of the table, so rows in the file change order
				// over time.
				locationsTable.Rows.Add(row);
				
				// Save
				WriteXML(locationsTable, LocationsStorageFile);
			}
		}
		/// <summary>
		/// Loads the location of the form on the screen.
		/// </summary>
		/// <param name="control">The Control/Form to load the location of.</param>
		/// <param name="instance">The form instance to load the location of.</param>
		public static void LoadLocation(this Control control, string instance = null) {
			string controlType = control.GetType().Name;
			if (!File.Exists(LocationsStorageFile)) {
				CreateBlankLocationFile();
			}
			DataTable locationsTable = ReadXML(LocationsStorageFile);
			// Validate table
			if(locationsTable.Columns.Count >= 6) {
				// Variables for speed
				bool checkInstance = !string.IsNullOrWhiteSpace(instance);
				// Find the location
				DataRow controlRow = locationsTable.NewRow(); // Default values when a row isn't found.
				controlRow["ControlName"] = controlType;
				controlRow["Instance"] = instance ?? "";
				controlRow["LocationX"] = control.Location.X;
				controlRow["LocationY"] = control.Location.Y;
				controlRow["SizeW"] = control.Size.Width;
				controlRow["SizeH"] = control.Size.Height;
				foreach(DataRow row in locationsTable.Rows) {
					if(row["ControlName"] as string == controlType &&
					   (!checkInstance || // Just do this to skip the second section when we don't need to check it.
					    (row["Instance"] as string	== instance)
					  )) {
						// Only the first matching row is used.
						controlRow = row;
						// Validate
						int x,y,w,h;
						// Columns that ReadXml infers without a schema come back as strings, so
						// each value goes through ToString and TryParse. If any value fails to
						// parse, the control keeps its current location and size.
						if(int.TryParse(controlRow["LocationX"].ToString(), out x) &&
						   int.TryParse(controlRow["LocationY"].ToString(), out y) &&
						   int.TryParse(controlRow["SizeW"].ToString(), out w) &&
						   int.TryParse(controlRow["SizeH"].ToString(), out h)) {
							control.Location = new Point(x, y);
							control.Size = new Size(w, h);
						}
						break;
					}
				}
			}
		}
        public static void SingleInstance(this Process thisProcess) {
			// Checks that this process is the only one in the list with the same ID.
            Process[] instances = Process.GetProcessesByName(thisProcess.ProcessName);
            // Other processes are matched by process name only.
            foreach(Process instance in instances) {
				// Ok, it isn't this one. Meaning, there is more than one, and this one should quit.
                if(instance.Id != thisProcess.Id) { 
					// Show the running instances, so they know we tried to start it again...
                    ShowWindow(instance.MainWindowHandle, SW_RESTORE);
                    // The window is restored first so a minimized instance becomes visible before
                    // it is brought to the front.
                    SetForegroundWindow(instance.MainWindowHandle);
					// Stop ourselves
                    thisProcess.Kill();
                }
            }
        }
        
		/// <summary>
		/// Checks if a directory exists and creates it if it doesn't.
		/// </summary>
		/// <returns>The directory.</returns>
		/// <param name="dir">The folder to check.</param>
		private static string CheckDir(string dir) {
			if(!Directory.Exists(dir)) {
				Directory.CreateDirectory(dir);
			}
			return dir;
		}
		/// <summary>
		/// Reads the given file an outputs the 'first' table found in it.
		/// If it contains Data, great. Otherwise a generic, empty table will be returned.
		/// </summary>
		/// <returns>The XML File.</returns>
		/// <param name="file">File to read.</param>
		private static DataTable ReadXML(string file) {
			using (DataSet set = new DataSet()) {
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				// Prohibiting DTDs and clearing the resolver stops the reader from loading
				// external entities.
				readerSettings.DtdProcessing = DtdProcessing.Prohibit;
				readerSettings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(file, readerSettings)) {
					set.ReadXml(reader);
				}
				// A copy is required to release the file.
				if(set.Tables.Count > 0) {
					DataTable result = set.Tables[0];
					// The table is taken out of the set so it outlives the set's disposal and can
					// be added to the DataSet in WriteXML, since a table belongs to only one set
					// at a time.
					set.Tables.Remove(result);
					return result;
				} else {
					return new DataTable("Empty");
				}
			}
		}
		/// <summary>
		/// Saves a DataTable to the given file.
		/// </summary>
		/// <param name="dt">DataTable to save.</param>
		/// <param name="file">File to write to.</param>
		private static void WriteXML(DataTable dt, string file) {
			using (DataSet set = new DataSet()) {
				set.Tables.Add(dt);
				set.WriteXml(file);
				// Removing the table leaves the caller's table free to join another set later.
				set.Tables.Remove(dt); // not required, but will make sure nothing screws up.
			}
		}
		private static void CreateBlankLocationFile() {
			DataTable locations = new DataTable("Locations");
			locations.Columns.Add("ControlName", typeof(string));
			locations.Columns.Add("Instance", typeof(string));
			locations.Columns.Add("LocationX", typeof(int));
			locations.Columns.Add("LocationY", typeof(int));
			locations.Columns.Add("SizeW", typeof(int));
			locations.Columns.Add("SizeH", typeof(int));
			DataRow row = locations.NewRow();
			// WriteXml writes no schema and ReadXml infers columns from the rows it finds, so this
			// sample row makes the file carry all six columns. Its placeholder name matches no
			// real type name.
			row["ControlName"] = "%%SAMPLE%%";
			row["Instance"] = "%%INSTANCE%%";
			row["LocationX"] = 0;
			row["LocationY"] = 0;
			row["SizeW"] = 200;
			row["SizeH"] = 200;
			locations.Rows.Add(row);
			WriteXML(locations, LocationsStorageFile);
		}
	}
}
