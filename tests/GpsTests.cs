/*
 * Drives the running program's GPS screen through a simulated serial port: the port is a file
 * named COM7 in the app folder, and NMEA sentences appended to it stand for what a receiver sends.
 * The Nmea, Fix and NoFix helpers build checksummed sentences; Connect opens the port and waits
 * until the first fix is decoded, and the other test classes reuse it. Each test starts from
 * App.Reset in the constructor. The last test drives the decoder class directly, without the
 * program, to check how it handles split input, bad checksums and southern and western signs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class GpsTests
{
	/// <summary>
	/// Path of the file that stands for serial port 7, the default port on a first start.
	/// </summary>
	public static readonly string Port7 = Path.Combine(App.Folder, "COM7");

	public GpsTests()
	{
		App.Reset();
	}

	/// <summary>
	/// Wraps a sentence body as NMEA: '$', the body, '*', the XOR of every body character as two
	/// uppercase hex digits, then CRLF. For the body "A" the sum is 0x41, so the result is
	/// "$A*41\r\n".
	/// </summary>
	public static string Nmea(string body)
	{
		int sum = 0;
		foreach (char c in body)
			sum ^= c;
		return "$" + body + "*" + sum.ToString("X2") + "\r\n";
	}

	/// <summary>
	/// A GGA and an RMC sentence for one valid fix, so the receiver reports altitude, satellites,
	/// date and speed together. The default latitude 3540.8120,N means 35 degrees 40.812 minutes
	/// north.
	/// </summary>
	public static string Fix(string latitude = "3540.8120,N", string longitude = "13946.1020,E")
	{
		return Nmea("GPGGA,031200.00," + latitude + "," + longitude + ",1,08,0.9,21.0,M,39.5,M,,") + Nmea("GPRMC,031200.00,A," + latitude + "," + longitude + ",0.8,45.0,140326,,,A");
	}

	/// <summary>
	/// The same pair with empty positions, fix quality 0 and RMC status V, so the receiver reports
	/// that it has no fix.
	/// </summary>
	public static readonly string NoFix = Nmea("GPGGA,031201.00,,,,,0,00,,,M,,M,,") + Nmea("GPRMC,031201.00,V,,,,,,,140326,,,N");

	// Connects to COM7, which the test writes itself, and waits for the first fix.
	internal static void Connect(App app, string fix)
	{
		// Appending nothing still creates the port file, so the port exists when Connect is
		// clicked; the fix is written only after the button shows the port is open.
		File.AppendAllText(Port7, "");
		app.Click("_buttopengps");
		Assert.Equal("GPS ON", app.Text("_buttopengps"));
		File.AppendAllText(Port7, fix);
		// Either the status screen or the latitude variable counts as proof that the fix was
		// decoded.
		App.Until(() => app.Screen.Contains("Satellites") || app.Var("var_geo_lat") != "", "a decoded fix");
	}

	[Fact]
	public void ConnectShowsEachFixFromTheReceiverAndConnectAgainCloses()
	{
		// A helper process writes fixes to COM7 on its own; it is given the app folder and the
		// port number.
		Process receiver = Process.Start(Path.Combine(App.Stubs, "gps-receiver"), "\"" + App.Folder + "\" 7");
		try
		{
			using (App app = new App())
			{
			App.Until(() => File.Exists(Port7), "the receiver's port");
			// The click and the read happen in one call, so the screen is read with the text the
			// click set, before any decoded data can replace it.
			string screen = app.Get(delegate
			{
				app.C<Button>("_buttopengps").PerformClick();
				return app.Program.mainForm.AccessibleDescription;
			});
			Assert.Equal("Acquiring data...", screen);
			Assert.Equal("GPS ON", app.Text("_buttopengps"));
			// Port, rate and search stay locked while the port is open.
			Assert.False(app.Get(() => app.C<Control>("_cmbgpsport").Enabled || app.C<Control>("_cmbgpsrate").Enabled || app.C<Control>("_buttsearchgpsport").Enabled));
			App.Until(() => app.Screen.Contains("Satellites: 08"), "a fix on the screen");
			// 40.812 minutes is 40' plus 0.812 * 60 = 48.72", and 46.102 minutes is 46' 6.12",
			// which is why the seconds are matched as 4\d and 0\d.
			Assert.Matches("^Date: 14/03/2026\r\nTime: 03:1[23]:\\d\\d UTC\r\nLatitude: N 35°40'4\\d\\.\\d\\d\"\r\nLongitude: E 139°46'0\\d\\.\\d\\d\"\r\nAltitude: 2\\d\\.\\d m\r\nSatellites: 08$", app.Screen);
			Assert.True(app.AntennaOn("_imgsat") && app.AntennaOn("_buttantenna"));

			// A second click on the same button closes the port and unlocks the settings again.
			app.Click("_buttopengps");
			Assert.Equal("GPS OFF", app.Screen);
			Assert.Equal("Connect", app.Text("_buttopengps"));
			Assert.True(app.Get(() => app.C<Control>("_cmbgpsport").Enabled));
			}
		}
		finally
		{
			receiver.Kill();
			receiver.WaitForExit();
		}
	}

	[Fact]
	public void APortWithNoReceiverIsRefusedAndStaysClosed()
	{
		using (App app = new App())
		{
			// Index 2 picks a port whose file does not exist, so opening it fails.
			app.Pick("_cmbgpsport", 2);
			app.Click("_buttopengps");
			Assert.Equal("GPS Port: The selected port is in use or otherwise not available.", app.LastDialog);
			Assert.Equal("Connect", app.Text("_buttopengps"));
			Assert.False(app.Get(() => app.Program.htControls["_serial1"] is Serial.Serial s && s.PortOpen));
		}
	}

	[Fact]
	public void TwentyEmptyTicksLoseTheSignalAndConnectingAgainWorks()
	{
		using (App app = new App())
		{
			Connect(app, Fix());
			// No new data arrives between these ticks; twenty of them are enough for the link to
			// be reported lost.
			for (int i = 0; i < 20; i++)
				app.Tick("_timer1");
			Assert.StartsWith("Communication Error: Connection with GPS lost.", app.LastDialog);
			Assert.Equal("GPS SIGNAL LOST", app.Screen);
			Assert.Equal("Connect", app.Text("_buttopengps"));
			Assert.False(app.AntennaOn("_imgsat"));

			app.Click("_buttopengps");
			Assert.Equal("GPS ON", app.Text("_buttopengps"));
		}
	}

	[Fact]
	public void WithoutAFixTheAntennasStayOffThePositionStaysAndFixJobsRefuse()
	{
		using (App app = new App())
		{
			Connect(app, Fix());
			string latitude = app.Var("var_geo_lat");
			// The no-fix sentences turn both antenna images off but keep the last good latitude.
			File.AppendAllText(Port7, NoFix);
			App.Until(() => !app.AntennaOn("_imgsat") && !app.AntennaOn("_buttantenna"), "the antennas off");
			Assert.Equal(latitude, app.Var("var_geo_lat"));
			// Jobs that need a position, such as the compass, refuse while there is no fix.
			app.Click("_mnucompass");
			Assert.Equal("GPS Status: GPS data unstable or not available.", app.LastDialog);
			Assert.False(app.Get(() => app.C<Form>("_frmcompass").Visible));
		}
	}

	[Fact]
	public void RawViewShowsTheDataFromTheFirstGgaAndAKeyOrTheMenuHidesIt()
	{
		using (App app = new App())
		{
			Connect(app, Fix());
			app.Click("_mnuraw");
			Assert.True(app.Get(() => app.C<Control>("_txtgpsraw").Visible));
			// The text opens with the tail of a sentence that has no '$' start; the raw view must
			// hold exactly the next fix, so output begins at the first GGA and drops the fragment.
			File.AppendAllText(Port7, "8,M,,*47\r\n" + Fix());
			App.Until(() => app.Text("_txtgpsraw") != "", "the raw data");
			Assert.Equal(Fix(), app.Text("_txtgpsraw"));
			// Typing q in the raw view hides it, and two menu clicks show it and hide it again.
			app.Type("_txtgpsraw", 'q');
			Assert.False(app.Get(() => app.C<Control>("_txtgpsraw").Visible));
			app.Click("_mnuraw");
			app.Click("_mnuraw");
			Assert.False(app.Get(() => app.C<Control>("_txtgpsraw").Visible));
		}
	}

	[Fact]
	public void ChosenPortAndRateAreTheOnesOpenedAndSearchIsNotOnTheDesktop()
	{
		using (App app = new App())
		{
			// Index 4 is COM5 and rate index 1 is 9600, which the serial object must then hold.
			app.Pick("_cmbgpsport", 4);
			app.Pick("_cmbgpsrate", 1);
			app.Click("_buttsearchgpsport");
			Assert.Equal("GPS Scan Result: Port scanning not supported on the desktop.", app.LastDialog);
			// Creates the COM5 port file so that the chosen port can be opened.
			File.WriteAllText(Path.Combine(App.Folder, "COM5"), "");
			app.Click("_buttopengps");
			Assert.Equal("GPS ON", app.Text("_buttopengps"));
			Assert.Equal(new[] { 5, 9600 }, app.Get(() => new[] { app.C<Serial.Serial>("_serial1").CommPort, app.C<Serial.Serial>("_serial1").BitRate }));
		}
	}

	[Fact]
	public void DecoderJoinsSplitSentencesIgnoresBadChecksumsAndSignsSouthAndWest()
	{
		DecodeGPS.GPS gps = new DecodeGPS.GPS();
		int decoded = 0;
		gps.GPSDecoded += delegate { decoded++; };
		string rmc = Nmea("GPRMC,120000.00,A,3330.0000,S,07030.0000,W,0.0,0.0,010126,,,A");
		// The first 20 characters are not a whole sentence, so nothing is decoded until the rest
		// arrives.
		gps.GPSStream(rmc.Substring(0, 20));
		Assert.Equal(0, decoded);
		gps.GPSStream(rmc.Substring(20));
		Assert.Equal(1, decoded);
		// 3330.0000,S is 33 + 30/60 = 33.5 degrees south, so the value is -33.5; W gives -70.5 in
		// the same way.
		Assert.Equal(-33.5, gps.DecimalLatitude, 6);
		Assert.Equal(-70.5, gps.DecimalLongitude, 6);
		Assert.Equal("S", gps.LatitudeHemisphere);

		// Changing the latitude without working out the checksum again makes the sentence invalid,
		// so it is ignored and neither the count nor the position changes.
		gps.GPSStream(rmc.Replace("3330.0000", "3331.0000"));
		Assert.Equal(1, decoded);
		Assert.Equal(-33.5, gps.DecimalLatitude, 6);
	}
}
