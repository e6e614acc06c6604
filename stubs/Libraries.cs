// Replacements for the device libraries that the generated code in src/ was built against: the
// serial port, the NMEA decoder and datum converter, the registry, the input box and the tray icon.
// Only the members that src/ calls. Bitwise and Regex are only created or declared there.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace Serial
{
	// Port n is the file COM<n> in the program folder, into which the GPS receiver writes.
	public class Serial
	{
		private FileStream port;
		public int BitRate = 4800;
		public int CommPort = 1;

		public bool PortOpen
		{
			get { return port != null; }
			set
			{
				if (value == PortOpen)
					return;
				if (!value)
				{
					port.Close();
					port = null;
					return;
				}
				string path = Path.Combine(Path.GetDirectoryName(typeof(Serial).Assembly.Location), "COM" + CommPort.ToString(CultureInfo.InvariantCulture));
				if (!File.Exists(path))
					throw new IOException("COM" + CommPort.ToString(CultureInfo.InvariantCulture) + " is not available.");
				port = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 1);
				port.Seek(0, SeekOrigin.End);
			}
		}

		public int InBufferCount
		{
			get { return port == null ? 0 : (int)(port.Length - port.Position); }
		}

		public string InputString()
		{
			byte[] data = new byte[InBufferCount];
			int count = port.Read(data, 0, data.Length);
			return Encoding.ASCII.GetString(data, 0, count);
		}
	}
}

namespace DecodeGPS
{
	// NMEA 0183 decoder: GGA and RMC sentences with a valid checksum.
	public class GPS
	{
		private string pending = "";
		public event EventHandler GPSDecoded;
		public string Status = "";
		public string UTCTime = "";
		public string UTCDate = "";
		public double DecimalLatitude;
		public double DecimalLongitude;
		public string LatitudeHemisphere = "";
		public string LongitudeHemisphere = "";
		public string Altitude = "";
		public string NumberOfSatellites = "";

		// Decodes every complete sentence; a partial one waits for the rest.
		public void GPSStream(string text)
		{
			pending += text;
			for (int end = pending.IndexOf('\n'); end >= 0; end = pending.IndexOf('\n'))
			{
				string sentence = pending.Substring(0, end).Trim();
				pending = pending.Substring(end + 1);
				if (Decode(sentence) && GPSDecoded != null)
					GPSDecoded(new object[] { this, "GPSDecoded" }, EventArgs.Empty);
			}
		}

		private bool Decode(string sentence)
		{
			int star = sentence.LastIndexOf('*');
			if (!sentence.StartsWith("$") || star < 0 || sentence.Length != star + 3)
				return false;
			int sum = 0;
			for (int i = 1; i < star; i++)
				sum ^= sentence[i];
			if (!string.Equals(sentence.Substring(star + 1), sum.ToString("X2"), StringComparison.OrdinalIgnoreCase))
				return false;
			string[] f = sentence.Substring(1, star - 1).Split(',');
			if (f[0].EndsWith("GGA") && f.Length > 9)
			{
				UTCTime = f[1];
				Position(f[2], f[3], f[4], f[5]);
				NumberOfSatellites = f[7];
				Altitude = f[9];
				return true;
			}
			if (f[0].EndsWith("RMC") && f.Length > 9)
			{
				UTCTime = f[1];
				Status = f[2];
				Position(f[3], f[4], f[5], f[6]);
				UTCDate = f[9];
				return true;
			}
			return false;
		}

		// A sentence without a position keeps the last one.
		private void Position(string latitude, string northSouth, string longitude, string eastWest)
		{
			if (latitude == "" || longitude == "")
				return;
			DecimalLatitude = Degrees(latitude) * (northSouth == "S" ? -1 : 1);
			DecimalLongitude = Degrees(longitude) * (eastWest == "W" ? -1 : 1);
			LatitudeHemisphere = northSouth;
			LongitudeHemisphere = eastWest;
		}

		// NMEA gives (d)ddmm.mmmm.
		private static double Degrees(string value)
		{
			double v = double.Parse(value, CultureInfo.InvariantCulture);
			double degrees = Math.Floor(v / 100);
			return degrees + (v - degrees * 100) / 60;
		}
	}

	public class Converter
	{
		// From the datum on ellipsoid 1 (a1, flattening f1) shifted by (dx, dy, dz) metres from WGS84
		// to ellipsoid 2; returns { latitude, longitude }.
		public double[] ChangeDatum(double latitude, double longitude, double a1, double f1, double a2, double f2, double dx, double dy, double dz)
		{
			CoordinateSystemFactory factory = new CoordinateSystemFactory();
			CoordinateSystem from = Geographic(factory, a1, f1, new Wgs84ConversionInfo(dx, dy, dz, 0, 0, 0, 0));
			CoordinateSystem to = Geographic(factory, a2, f2, new Wgs84ConversionInfo());
			double[] point = new CoordinateTransformationFactory().CreateFromCoordinateSystems(from, to).MathTransform.Transform(new double[] { longitude, latitude });
			return new double[] { point[1], point[0] };
		}

		private static CoordinateSystem Geographic(CoordinateSystemFactory factory, double a, double f, Wgs84ConversionInfo shift)
		{
			Ellipsoid ellipsoid = factory.CreateFlattenedSphere("ellipsoid", a, 1 / f, LinearUnit.Metre);
			HorizontalDatum datum = factory.CreateHorizontalDatum("datum", DatumType.HD_Geocentric, ellipsoid, shift);
			return factory.CreateGeographicCoordinateSystem("geographic", AngularUnit.Degrees, datum, PrimeMeridian.Greenwich, new AxisInfo("Lon", AxisOrientationEnum.East), new AxisInfo("Lat", AxisOrientationEnum.North));
		}
	}
}

namespace Registry
{
	using Microsoft.Win32;

	public class Registry
	{
		private RegistryKey root = Microsoft.Win32.Registry.CurrentUser;

		// 0x80000001 is HKEY_CURRENT_USER, 0x80000002 HKEY_LOCAL_MACHINE.
		public void RootKey(uint key)
		{
			root = key == 0x80000002u ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
		}

		public object GetValue(string key, string name)
		{
			using (RegistryKey k = root.OpenSubKey(key))
				return k == null ? null : k.GetValue(name);
		}

		public string[] GetSubKeyNames(string key)
		{
			using (RegistryKey k = Existing(key))
				return k.GetSubKeyNames();
		}

		public string[] GetValueNames(string key)
		{
			using (RegistryKey k = Existing(key))
				return k.GetValueNames();
		}

		public void CreateSubKey(string parent, string name)
		{
			root.CreateSubKey(parent == "" ? name : parent + "\\" + name).Close();
		}

		public void SetStringValue(string key, string name, string value)
		{
			using (RegistryKey k = root.CreateSubKey(key))
				k.SetValue(name, value);
		}

		private RegistryKey Existing(string key)
		{
			RegistryKey k = root.OpenSubKey(key);
			if (k == null)
				throw new ArgumentException("The registry key " + key + " does not exist.");
			return k;
		}
	}
}

namespace ControlsExDevice
{
	public class InputBox
	{
		public string Show(string prompt, string title, string defaultText, int x, int y)
		{
			return Microsoft.VisualBasic.Interaction.InputBox(prompt, title, defaultText, x, y);
		}
	}
}

namespace NotifyIconNS
{
	using System.Drawing;

	public class NotifyIcon
	{
		private readonly System.Windows.Forms.NotifyIcon icon = new System.Windows.Forms.NotifyIcon();
		public event EventHandler Click;

		public NotifyIcon()
		{
			icon.Click += delegate
			{
				if (Click != null)
					Click(new object[] { this, "Click" }, EventArgs.Empty);
			};
		}

		public void Add()
		{
			icon.Icon = SystemIcons.Application;
			icon.Visible = true;
		}
	}
}

namespace Bitwise
{
	public class Bitwise
	{
	}
}

namespace Regex
{
	public class Regex
	{
	}

	public class Match
	{
	}
}
