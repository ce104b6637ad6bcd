using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Net;
using System;

namespace WhatsMyIP {
	/// <summary>
	/// A class for generating a snapshot of our own current IP address.
	/// </summary>
	public class MyIPInfo {
		// The number of sections the Data returned from FreeGeoIP is broken into.
		private const int freegeoipDataSectionsCount = 11;
		// The Indexes of all of the pieces of information contained in the data
		//  returned from FreeGeoIP.
		private const int freegeoipDataAddress		= 0;
		private const int freegeoipDataCountryCode	= 1;
		private const int freegeoipDataCountry		= 2;
		private const int freegeoipDataRegionCode	= 3;
		private const int freegeoipDataRegion		= 4;
		private const int freegeoipDataCity			= 5;
		private const int freegeoipDataZipcode		= 6;
		private const int freegeoipDataMetro		= 9;
		private const int freegeoipDataArea			= 10;
		private const int freegeoipDataLatitude		= 7;
		private const int freegeoipDataLongitude	= 8;
		
		// The IP Address we have been assigned.
		public IPAddress Address { get; private set; }
		// When the IP Address was last checked.
		public DateTime Timestamp { get; private set; }
		// The City our IP Address is located in.
		public string City { get; private set; }
		// The Country our IP Address is located in.
		public string Country { get; private set; }
		// The Region our IP Address is located in.
		public string Region { get; private set; }
		// The Location (Latitude, Longitude) our IP Address is located in.
		public PointF LatLong { get; private set; }
		// The Country Code our IP Address is located in.
		public string CountryCode { get; private set; }
		// The Region Code our IP Address is located in.
		public string RegionCode { get; private set; }
		// The Zipcode our IP Address is located in.
		public string Zipcode { get; private set; }
		// The Metro our IP Address is located in.
		public string Metro { get; private set; }
		// The Area our IP Address is located in.
		public string Area { get; private set; }
		
		/// <summary>
		/// Creates a MyIPInfo object filled with the IP Address and location information of
		/// our computer.
		/// </summary>
		public MyIPInfo( ) {
			// A null host asks the service about the caller's own public address.
			this.FillInDetails(null);
		}
		public MyIPInfo(IPAddress ip) :
			this(ip.ToString()) {
		}
		public MyIPInfo(string host) {
			this.FillInDetails(host);
		}
		
		/// <summary>
		/// Returns a String representation of this MyIPInfo object.
		/// </summary>
		/// <returns>
		/// [if valid] A string of Four Numbers, separated by periods
		///            (exp. 127.0.0.1).
		/// [if error] "No IP Address"
		/// </returns>
		public override string ToString() {
			// IPAddress.None is the marker FillInDetails stores when a lookup fails.
			return this.Address == IPAddress.None ? "No IP Address" : this.Address.ToString();
		}
		
		/// <summary>
		/// [WARNING] Writes over any data that may have been in this MyIPInfo object.
		/// Fills in the IP and location information for our computer.
		/// </summary>
		private void FillInDetails(string host) {
			// When this check occurred.
			this.Timestamp = DateTime.Now;
			// Get the IP from the response.
			IPAddress ip = IPAddress.None; // Default
			
			// Any failure here (network, field count, address or number parsing) ends in the catch
			// with Address as None. Properties assigned before the failing step keep their new
			// values.
			try {
				// Access Freegeoip.net for our current Location & IP Address.
				using(WebClient fgClient = new WebClient()) {
					// Check for this.
					if(String.IsNullOrWhiteSpace(host)) {
						host = "http://freegeoip.net/csv";
					} else {
						// A given host or address is appended as one more path segment after csv.
						host = string.Format("http://freegeoip.net/csv/{0}", host);
					}
					string rawData = fgClient.DownloadString(host);
					string[] data = BreakCSVLine(rawData, ',');
					// Any field count other than 11 drops into the catch below. That leaves
					// Address as None and the location fields unset for this call.
					if(data.Length != freegeoipDataSectionsCount) // If there is a mismatch.
						throw new ArgumentException("Data returned from FreeGeoIP has changed format!");
					
					ip = IPAddress.Parse(data[freegeoipDataAddress]);
					this.CountryCode = data[freegeoipDataCountryCode];
					this.Country = data[freegeoipDataCountry];
					this.RegionCode = data[freegeoipDataRegionCode];
					this.Region = data[freegeoipDataRegion];
					this.City = data[freegeoipDataCity];
					this.Zipcode = data[freegeoipDataZipcode];
					this.Metro = data[freegeoipDataMetro];
					this.Area = data[freegeoipDataArea];
					// Invariant culture parses the decimal point the same way on machines whose
					// culture writes decimals with a comma.
					float Lat = float.Parse(data[freegeoipDataLatitude], CultureInfo.InvariantCulture);
					float Long = float.Parse(data[freegeoipDataLongitude], CultureInfo.InvariantCulture);
					// PointF stores longitude as X and latitude as Y, so readers must take Y as
					// latitude. SetNewIP prints Y first for this reason.
					this.LatLong = new PointF(Long, Lat);
				} // End Using fgClient.
			} catch(Exception) {
				// If there was an error, store "None" to mark failure.
				ip = IPAddress.None;
			}
			
			// Store the new IP.
			this.Address = ip;
		}

        private string[] BreakCSVLine(string rawCSV, char sep = ',')
        {
            List<string> result = new List<string>();
            bool inText = false;
            System.Text.StringBuilder current = new System.Text.StringBuilder();
            // Leading and trailing CR/LF are stripped so the last field does not carry the line
            // break. Quotes switch text mode on and off: separators inside quotes are kept and the
            // quote characters are dropped. For example, a,"b,c",d gives three fields: a, then
            // b,c, then d.
            foreach (char c in rawCSV.Trim("\r\n".ToCharArray()))
            {
                if (inText)
                {
                    if (c == '"') { inText = false; }
                    else { current.Append(c); }

                }
                else
                {
                    if (c == sep)
                    {
                        result.Add(current.ToString());
                        current.Clear();
                    }
                    else if (c == '"') { inText = true; }
                    else { current.Append(c); }
                }

            }
            // The last field has no separator after it, so it is added here. An empty input still
            // gives one empty field.
            result.Add(current.ToString());
            return result.ToArray();
        }
	}
}
