/*
 * Covers the menus: the sun compass, setting the device clock, registration, settings that persist
 * across a restart, the exit rules, the COM port scan, the smaller menu items and layout doubling
 * on a tall screen. Sun works out the expected sun position on its own, so the compass can be
 * checked against the real clock. Device writes a fake device into the registry before a scan.
 * Settings are checked by closing one App and starting a second, after which the stored values
 * must be back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Win32 = Microsoft.Win32;
using Xunit;

public class MenuTests
{
	public MenuTests()
	{
		App.Reset();
	}

	private static double Radians(double degrees)
	{
		return degrees * Math.PI / 180;
	}

	// The sun's azimuth and altitude in degrees after the U.S. Naval Observatory's approximate
	// formulas (good to about 0.1 degree in this century).
	private static double[] Sun(DateTime utc, double latitude, double longitude)
	{
		double d = (utc - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays;
		double g = Radians(357.529 + 0.98560028 * d);
		double ecliptic = Radians(280.459 + 0.98564736 * d + 1.915 * Math.Sin(g) + 0.020 * Math.Sin(2 * g));
		double obliquity = Radians(23.439 - 0.00000036 * d);
		double ascension = Math.Atan2(Math.Cos(obliquity) * Math.Sin(ecliptic), Math.Cos(ecliptic));
		double declination = Math.Asin(Math.Sin(obliquity) * Math.Sin(ecliptic));
		double hourAngle = Radians(15 * (18.697374558 + 24.06570982441908 * d) + longitude) - ascension;
		double phi = Radians(latitude);
		double altitude = Math.Asin(Math.Sin(phi) * Math.Sin(declination) + Math.Cos(phi) * Math.Cos(declination) * Math.Cos(hourAngle));
		double azimuth = Math.Atan2(-Math.Sin(hourAngle), Math.Tan(declination) * Math.Cos(phi) - Math.Sin(phi) * Math.Cos(hourAngle));
		return new[] { (azimuth * 180 / Math.PI + 360) % 360, altitude * 180 / Math.PI };
	}

	/// <summary>
	/// Reads "Label 12.3°" as 12.3 by cutting off the label, the space and the trailing degree
	/// sign; the number is parsed in the current culture.
	/// </summary>
	private static double Degrees(string text, string label)
	{
		Assert.StartsWith(label + " ", text);
		Assert.EndsWith("°", text);
		return double.Parse(text.Substring(label.Length + 1, text.Length - label.Length - 2));
	}

	[Fact]
	public void CompassShowsTheSunForThePlaceAndTimeAndClosingStopsIt()
	{
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			app.Click("_mnucompass");
			Assert.True(app.Get(() => app.C<Form>("_frmcompass").Visible && app.C<System.Windows.Forms.Timer>("_timercomp").Enabled));
			double[] sun = Sun(DateTime.UtcNow, 35 + 40.812 / 60, 139 + 46.102 / 60);
			double azimuth = Degrees(app.Text("_imgbuttaz"), "Azimuth");
			// Adding 540, taking the remainder by 360 and subtracting 180 puts the difference in
			// the range -180 to 180, so 1 against 359 counts as 2 degrees apart: (1 - 359 + 540) %
			// 360 - 180 = 2.
			Assert.InRange(Math.Abs((azimuth - sun[0] + 540) % 360 - 180), 0, 1.5);
			Assert.InRange(Degrees(app.Text("_imgbuttalt"), "Altitude"), sun[1] - 1.5, sun[1] + 1.5);

			// Clearing the label shows that the update button writes it again.
			app.Do(() => app.C<Control>("_imgbuttaz").Text = "");
			app.Click("_imgbuttupdate");
			Assert.StartsWith("Azimuth ", app.Text("_imgbuttaz"));

			// Closing the compass must also stop its timer.
			app.Do(() => app.C<Form>("_frmcompass").Close());
			Assert.False(app.Get(() => app.C<Form>("_frmcompass").Visible || app.C<System.Windows.Forms.Timer>("_timercomp").Enabled));
		}
	}

	[Fact]
	public void DeviceClockIsSetFromTheGpsInLocalTimeOnlyWhenConfirmed()
	{
		// The clock change is seen through the text printed to standard output, so the console is
		// captured here and restored in finally.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		// A half-hour zone: the offset counts as 5.5 hours.
		Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
		// Cached zone data would hide the TZ change.
		TimeZoneInfo.ClearCachedData();
		try
		{
			using (App app = new App())
			{
				GpsTests.Connect(app, GpsTests.Fix());
				// Expected local time is the fix's UTC time plus the zone offset of 5.5 hours,
				// plus one hour because the DST box is checked next.
				DateTime local = new DateTime(2026, 3, 14, 3, 12, 0) + TimeZoneInfo.Local.GetUtcOffset(DateTime.Now) + TimeSpan.FromHours(1);
				app.Click("_chkdst");
				app.Answers("No");
				app.Click("_mnusetsystemdatetime");
				Assert.Equal("Confirmation: GPS date and time converted to local is \r\n" + local.ToString("dd/MM/yyyy HH:mm:ss") + "\r\nSet the device?", app.LastDialog);
				// Answering No must not set the clock at all.
				Assert.DoesNotContain("SysTime", printed.ToString());

				app.Answers("Yes");
				app.Click("_mnusetsystemdatetime");
				Assert.Equal("GPS Date and Time: GPS Date and Time set.", app.LastDialog);
				Assert.Contains("date set to " + local.ToString("yyyy-MM-dd") + Environment.NewLine, printed.ToString());
				Assert.Contains("time set to " + local.ToString("HH:mm:ss") + Environment.NewLine, printed.ToString());
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", null);
			TimeZoneInfo.ClearCachedData();
			Console.SetOut(console);
		}
	}

	[Fact]
	public void AWrongEmptyOrCancelledKeyLeavesTheProgramUnregistered()
	{
		using (App app = new App())
		{
			app.Answers("=12345678");
			app.Click("_mnuregister");
			// The second-to-last dialog is the key prompt and the last one is the result.
			Assert.Contains("Please enter your registration key", app.Dialogs[app.DialogCount - 2]);
			Assert.Equal("Error: Wrong registration key!", app.LastDialog);

			int dialogs = app.DialogCount;
			// An empty key and a cancelled prompt each show only the prompt, with no error, so
			// only two dialogs are added.
			app.Answers("=");
			app.Click("_mnuregister");
			app.Answers("Cancel");
			app.Click("_mnuregister");
			Assert.Equal(dialogs + 2, app.DialogCount);
			Assert.True(app.Get(() => app.C<System.Windows.Forms.Timer>("_timerreg").Enabled && app.C<MenuItem>("_mnuregister").Enabled));
		}
	}

	[Fact]
	public void SettingsWrittenOnExitAreReadOnTheNextStart()
	{
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			// Closes the port first so that the port and rate boxes can be changed.
			app.Click("_buttopengps");
			app.Pick("_cmbgpsport", 4);
			app.Pick("_cmbgpsrate", 2);
			app.Pick("_cmbpfile", 1);
			app.Do(delegate
			{
				app.C<Control>("_txtauthor").Text = "Ann";
				app.C<Control>("_txtserver").Text = "http://photos.example";
				app.C<Control>("_txtdocument").Text = "Trip";
			});
			foreach (string box in new[] { "_chkampm", "_chktokyo", "_chkdst" })
				app.Click(box);
			app.Click("_buttsavekml");
			app.Click("_buttphotoup");
			app.Pick("_cmbextention", 2);
			// The first exit click only hides the settings panel; the second, answered Yes, ends
			// the program.
			app.Click("_mnuexit");
			app.Answers("Yes");
			app.Click("_mnuexit");
			App.Until(() => !app.Running, "the program to end");
		}
		using (Win32.RegistryKey key = Win32.Registry.CurrentUser.OpenSubKey(App.RegistryKey))
			Assert.Equal(App.Folder + "\\shashin.exe", key.GetValue("Path"));
		using (App app = new App())
		{
			Assert.False(app.Get(() => app.C<Control>("_pansetting").Visible));
			Assert.Equal("COM5 19200 DSCN Ann http://photos.example Trip", string.Join(" ", new[] { "_cmbgpsport", "_cmbgpsrate", "_cmbpfile", "_txtauthor", "_txtserver", "_txtdocument" }.Select(app.Text)));
			Assert.True(app.Get(() => app.C<CheckBox>("_chkampm").Checked && app.C<CheckBox>("_chktokyo").Checked && app.C<CheckBox>("_chkdst").Checked));
			// The last position is stored and read back as 35.6802.
			Assert.Equal("35.6802", app.Var("var_geo_lat"));
			app.Click("_buttsavekml");
			// The counter, the chosen prefix and the extension are restored too.
			Assert.Equal("DSCN0002.jpeg", app.Text("_txtgooname"));
		}
	}

	[Fact]
	public void ExitIsRefusedWithoutADocumentAndFirstHidesTheRawView()
	{
		using (App app = new App())
		{
			// With no document name, exit is refused and the settings stay open.
			app.Do(() => app.C<Control>("_txtdocument").Text = "");
			app.Click("_mnuexit");
			Assert.Equal("Confirmation: Please specify a document name.", app.LastDialog);
			Assert.True(app.Get(() => app.C<Control>("_pansetting").Visible));

			app.Do(() => app.C<Control>("_txtdocument").Text = "Trip");
			app.Click("_buttsetting");
			app.Click("_mnuraw");
			int dialogs = app.DialogCount;
			// While the raw view is showing, exit only hides it, with no dialog, and the program
			// keeps running.
			app.Click("_mnuexit");
			Assert.False(app.Get(() => app.C<Control>("_txtgpsraw").Visible));
			Assert.Equal(dialogs, app.DialogCount);
			Assert.True(app.Running);
		}
	}

	/// <summary>
	/// Fakes a device in the registry: a name, active drivers and, when asked, one Bluetooth serial
	/// connection on COM8. Each driver row is its subkey name followed by value name and value
	/// pairs.
	/// </summary>
	private static void Device(bool bluetooth)
	{
		using (Win32.RegistryKey ident = Win32.Registry.LocalMachine.CreateSubKey("Ident"))
			ident.SetValue("Name", "Pocket Device");
		string[][] drivers =
		{
			new[] { "01", "Name", "COM1:", "Key", "Drivers\\BuiltIn\\Serial" },
			new[] { "02", "Name", "COM4:", "FriendlyName", "Bluetooth serial", "Key", "Drivers\\BT" },
			new[] { "03", "Name", "COM5:", "Key", "Drivers\\USB\\GPS", "PnpId", "GPS_RECEIVER" },
			new[] { "04", "Name", "USB1:", "Key", "Drivers\\USB" },
			new[] { "05", "Key", "Drivers\\Display" },
		};
		// USB1: is not a COM port and 05 has no Name, so the scan must leave both out.
		foreach (string[] driver in drivers)
			using (Win32.RegistryKey key = Win32.Registry.LocalMachine.CreateSubKey("Drivers\\Active\\" + driver[0]))
				for (int i = 1; i < driver.Length; i += 2)
					key.SetValue(driver[i], driver[i + 1]);
		if (bluetooth)
			using (Win32.RegistryKey key = Win32.Registry.LocalMachine.CreateSubKey("Software\\Widcomm\\Connections\\0001"))
			{
				key.SetValue("BDName", "GPS-BT");
				key.SetValue("ComPortNumber", 8);
			}
	}

	[Fact]
	public void ScanListsTheDeviceItsComPortsAndBluetoothConnections()
	{
		Device(true);
		using (App app = new App())
		{
			app.Click("_mnuscancom");
			// Each COM port is listed by its friendly name, else by its device id, else by its
			// driver key.
			Assert.Equal(new[] { "Pocket Device", "COM1: Drivers\\BuiltIn\\Serial", "COM4: Bluetooth serial", "COM5: GPS_RECEIVER", "", "Bluetooth Serial Connections:", "COM8: GPS-BT" }, app.Get(() => app.C<ListBox>("_lbcom").Items.Cast<object>().Select(o => o.ToString()).ToArray()));
		}
		// Without the Bluetooth key the header is still shown, followed by nothing.
		Win32.Registry.LocalMachine.DeleteSubKeyTree("Software");
		using (App app = new App())
		{
			app.Click("_mnuscancom");
			Assert.Equal("Bluetooth Serial Connections:", app.Get(() => app.C<ListBox>("_lbcom").Items[app.C<ListBox>("_lbcom").Items.Count - 1].ToString()));
			Assert.Equal(6, app.Get(() => app.C<ListBox>("_lbcom").Items.Count));
		}
	}

	[Fact]
	public void AboutHelpUpdateMinimizeMemoryAndBacklightMenus()
	{
		using (App app = new App())
		{
			app.Click("_mnuabout");
			Assert.Contains("for Windows\r\n", app.Text("_lababout"));
			Assert.Contains(".NET Ver " + Environment.Version + "\r\n", app.Text("_lababout"));
			Assert.True(app.Get(() => app.C<Form>("_frmabout").Visible));

			// Help and update each start the browser; their lines pile up in one log.
			string log = Path.Combine(App.Folder, "hosts.log");
			app.Click("_mnuhelp");
			App.Until(() => File.Exists(log) && File.ReadAllText(log).EndsWith("\n"), "the browser");
			app.Click("_mnuupdate");
			App.Until(() => File.ReadAllLines(log).Length == 2, "the browser again");
			Assert.Equal(new[] { "iexplore.exe " + Path.Combine(App.Folder, "shashin.htm"), "iexplore.exe http://downloads.example/shashin/shashin.cab" }, File.ReadAllLines(log));
			Assert.True(File.Exists(Path.Combine(App.Folder, "shashin.htm")));

			app.Click("_mnugc");
			Assert.Equal("Garbage Collection: All unused resources released.", app.LastDialog);
			// The backlight item starts disabled here.
			Assert.False(app.Get(() => app.C<MenuItem>("_mnubacklight").Enabled));

			app.Click("_mnuminimize");
			// The state asked of the window system: Xvfb has no window manager to iconify windows.
			Assert.Equal(FormWindowState.Minimized, app.Get(() => typeof(Form).GetField("window_state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(app.Program.mainForm)));
		}
	}

	[Fact]
	public void TallScreenDoublesEveryControlOnceAndTheDrawings()
	{
		// The layout doubles only on a screen taller than 452 pixels.
		Assert.True(Screen.PrimaryScreen.Bounds.Height > 452);
		using (App app = new App())
		{
			Assert.Equal("2", app.Var("var_fg"));
			// These sizes are the base layout doubled once: for example, the connect button at
			// 4,248 with size 76x20 becomes 8,496 with size 152x40.
			Assert.Equal(new Rectangle(8, 496, 152, 40), app.Get(() => app.C<Control>("_buttopengps").Bounds));
			Assert.Equal(new Rectangle(0, 0, 480, 494), app.Get(() => app.C<Control>("_pansetting").Bounds));
			Assert.Equal(new Point(152, 4), app.Get(() => app.C<Control>("_cmbgpsport").Location));
			Assert.Equal(new Size(480, 536), app.Get(() => app.Program.mainForm.ClientSize));
		}
	}
}
