/*
 * Covers saving placemarks as KML files and the file manager that lists, views, deletes and
 * combines them. Each save test first connects with GpsTests.Fix, because a save needs a fix.
 * Files are written under the app's documents folder, with one subfolder per document name.
 * HostsLog reads which outside program the app started, and Save fills the save screen and returns
 * the path of the file it wrote. Latitude and Longitude are the fix in decimal degrees, formatted
 * the way the KML text is expected to hold them.
 */
using System;
using System.Globalization;
using System.IO;
using Rx = System.Text.RegularExpressions.Regex;
using System.Windows.Forms;
using Xunit;

public class KmlTests
{
	private static readonly string Documents = Path.Combine(App.Folder, "documents");
	/// <summary>
	/// 35 + 40.812 / 60 = 35.6802 degrees, printed with the invariant culture so that the decimal
	/// mark is always a dot.
	/// </summary>
	private static readonly string Latitude = (35 + 40.812 / 60).ToString(CultureInfo.InvariantCulture);
	private static readonly string Longitude = (139 + 46.102 / 60).ToString(CultureInfo.InvariantCulture);

	public KmlTests()
	{
		App.Reset();
	}

	/// <summary>
	/// Waits until the app has started a program and the log line it leaves ends with a newline,
	/// returns that line, then deletes the log so that the next call waits for a new entry.
	/// </summary>
	private static string HostsLog()
	{
		string log = Path.Combine(App.Folder, "hosts.log");
		App.Until(() => File.Exists(log) && File.ReadAllText(log).EndsWith("\n"), "a host program");
		string text = File.ReadAllText(log).Trim();
		File.Delete(log);
		return text;
	}

	// Opens the save screen with a fix and saves a placemark with this title.
	private static string Save(App app, string title)
	{
		app.Click("_buttsavekml");
		string name = app.Text("_txtgooname");
		app.Do(() => app.C<Control>("_txttitle").Text = title);
		app.Click("_buttgoosave");
		Assert.Equal("Photo Place File: KML for Google Earth saved.", app.LastDialog);
		return Path.Combine(Documents, "MyCamera", name + ".kml");
	}

	[Fact]
	public void SaveWritesThePlacemarkAndMovesTheCounterOn()
	{
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			app.Do(delegate
			{
				// The server URL is used as the photo link, and the document name is used both as
				// the folder name and as the KML document name.
				app.C<Control>("_txtserver").Text = "http://photos.example/trip";
				app.C<Control>("_txtdocument").Text = "Sea & Sky";
			});
			app.Click("_buttsavekml");
			Assert.Equal("IMG_0001.jpg", app.Text("_txtgooname"));
			// Adds the author and date block that the later Matches assertion looks for.
			app.Click("_chkaddnamedate");
			app.Do(delegate
			{
				app.C<Control>("_txttitle").Text = "Temple & <Gate>";
				app.C<Control>("_txtdescription").Text = "Morning light\r\nat the gate";
			});
			app.Click("_buttgoosave");
			Assert.Equal("Photo Place File: KML for Google Earth saved.", app.LastDialog);
			// A successful save moves the photo counter on by one.
			Assert.Equal("IMG_0002.jpg", app.Text("_txtgooname"));

			string kml = File.ReadAllText(Path.Combine(Documents, "Sea & Sky", "IMG_0001.jpg.kml"));
			// Loading the file as XML proves the '&' and '<' in the titles were escaped.
			new System.Xml.XmlDocument().LoadXml(kml);
			Assert.Contains("<name>Sea &amp; Sky</name>", kml);
			Assert.Contains("<Placemark>\r\n\t\t<name>Temple &amp; &lt;Gate&gt;</name>", kml);
			// The photo name is lowercased after the server URL, and each line break in the
			// description becomes <br />.
			Assert.Contains("<img src=\"http://photos.example/trip/img_0001.jpg\" />\r\n   <br /><br />Morning light<br />at the gate\r\n", kml);
			Assert.Matches("<br /><br />Author: .*<br>\r\nDate: \\d\\d/\\d\\d/\\d{4} \\d\\d:\\d\\d:\\d\\d GMT [+-]\\d\\d\\.\\d\\dH DST=0", kml);
			Assert.Contains("UNREGISTERED", kml);
			Assert.Contains("<longitude>" + Longitude + "</longitude>\r\n\t\t\t<latitude>" + Latitude + "</latitude>\r\n\t\t\t<altitude>21.0</altitude>", kml);
			Assert.Contains("<coordinates>" + Longitude + "," + Latitude + ",0</coordinates>", kml);
		}
	}

	[Fact]
	public void SaveRefusesWithoutAFixANameOrLeaveToOverwrite()
	{
		using (App app = new App())
		{
			app.Click("_buttsavekml");
			app.Click("_buttgoosave");
			Assert.Equal("GPS Status: GPS data unstable or not available.", app.LastDialog);
			// A refused save must not even create the document folder.
			Assert.False(Directory.Exists(Path.Combine(Documents, "MyCamera")));

			GpsTests.Connect(app, GpsTests.Fix());
			string file = Save(app, "First");
			string saved = File.ReadAllText(file);
			// Counting back down points at the same file again, so the next save would overwrite
			// it.
			app.Click("_buttphotodn");
			app.Do(() => app.C<Control>("_txttitle").Text = "Second");
			app.Answers("No");
			app.Click("_buttgoosave");
			Assert.Equal("Save KML: File exists. Overwrite?", app.LastDialog);
			// Answering No keeps the first file unchanged and also leaves the counter where it
			// was.
			Assert.Equal(saved, File.ReadAllText(file));
			Assert.Equal("IMG_0001.jpg", app.Text("_txtgooname"));

			// Both an empty name and a name with a leading space count as having no file name.
			foreach (string name in new[] { "", " IMG_0001.jpg" })
			{
				app.Do(() => app.C<Control>("_txtgooname").Text = name);
				app.Click("_buttgoosave");
				Assert.EndsWith(": No filename specified.", app.LastDialog);
			}
			Assert.Single(Directory.GetFiles(Path.Combine(Documents, "MyCamera")));
		}
	}

	[Fact]
	public void SaveScreenFieldsFollowCounterExtensionCommentsAndTitle()
	{
		using (App app = new App())
		{
			app.Click("_buttsavekml");
			// The counter steps up and down, and extension index 3 turns the name into .tif.
			app.Click("_buttphotoup");
			Assert.Equal("IMG_0002.jpg", app.Text("_txtgooname"));
			app.Click("_buttphotodn");
			app.Pick("_cmbextention", 3);
			Assert.Equal("IMG_0001.tif", app.Text("_txtgooname"));

			// The set box starts checked; while it is unchecked, a chosen comment goes only into
			// the description, with a line break after it.
			app.Click("_chkset");
			Assert.False(app.Get(() => app.C<CheckBox>("_chkset").Checked));
			app.Pick("_cmbgoocom", 2);
			Assert.Equal("Landscape\r\n", app.Text("_txtdescription"));
			Assert.Equal("", app.Text("_txttitle"));
			// Checking set copies the current comment into the title, and later choices go to the
			// title too.
			app.Click("_chkset");
			Assert.Equal("Landscape", app.Text("_txttitle"));
			app.Pick("_cmbgoocom", 3);
			Assert.Equal("Sightseeing", app.Text("_txttitle"));

			app.Click("_buttcaptionclear");
			app.Click("_buttdescclear");
			Assert.Equal("", app.Text("_txttitle") + app.Text("_txtdescription"));
			// Focusing an empty title fills it with the photo file name, and set is left
			// unchecked.
			app.Do(() => app.C<Control>("_txttitle").Focus());
			Assert.Equal("IMG_0001.tif", app.Text("_txttitle"));
			Assert.False(app.Get(() => app.C<CheckBox>("_chkset").Checked));
		}
	}

	[Fact]
	public void TokyoDatumShiftsTheSavedCoordinates()
	{
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			app.Click("_chktokyo");
			string kml = File.ReadAllText(Save(app, "Tokyo"));
			// Group 1 is the longitude and group 2 the latitude, in KML's longitude-first order.
			System.Text.RegularExpressions.Match point = Rx.Match(kml, "<coordinates>([^,]+),([^,]+),0</coordinates>");
			double shiftLatitude = double.Parse(point.Groups[2].Value, CultureInfo.InvariantCulture) - double.Parse(Latitude, CultureInfo.InvariantCulture);
			double shiftLongitude = double.Parse(point.Groups[1].Value, CultureInfo.InvariantCulture) - double.Parse(Longitude, CultureInfo.InvariantCulture);
			// Converting to the Tokyo datum raises the latitude and lowers the longitude by a few
			// thousandths of a degree.
			Assert.InRange(shiftLatitude, 0.0030, 0.0034);
			Assert.InRange(shiftLongitude, -0.0034, -0.0030);
		}
	}

	[Fact]
	public void QuickMarkSavesOnePastTheHighestNumber()
	{
		string quick = Path.Combine(Documents, "quicksave");
		Directory.CreateDirectory(quick);
		// Quick marks 1 to 10 already exist; the new mark must become 11.kml and leave 10.kml as
		// it was.
		for (int n = 1; n <= 10; n++)
			File.WriteAllText(Path.Combine(quick, n + ".kml"), "mark " + n);
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			// Clicking the satellite image saves a quick mark without opening the save screen.
			app.Click("_imgsat");
			Assert.Equal("Photo Place File: KML for Google Earth saved.", app.LastDialog);
		}
		Assert.Equal("mark 10", File.ReadAllText(Path.Combine(quick, "10.kml")));
		Assert.Contains("<name>Quick Mark 11.kml</name>", File.ReadAllText(Path.Combine(quick, "11.kml")));
	}

	[Fact]
	public void FileManagerShowsViewsAndDeletesFilesAndEmptyDocuments()
	{
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			string file = Save(app, "Temple & Gate");
			string broken = Path.Combine(Documents, "MyCamera", "x.kml");
			File.WriteAllText(broken, "<kml></kml>");
			app.Click("_buttgoomanage");
			// Lists the document folders, including quicksave, which App.Reset leaves in place.
			Assert.Equal(new[] { "MyCamera", "quicksave" }, app.Get(() => new[] { app.C<ListBox>("_lstdirs").Items[0].ToString(), app.C<ListBox>("_lstdirs").Items[1].ToString() }));
			Assert.Equal("IMG_0001.jpg.kml", app.Get(() => app.C<ListBox>("_lstfiles").Items[0].ToString()));
			// The caption rounds the decimal degrees to 8 places, unlike the raw strings in the
			// KML file.
			string caption = "Caption: Temple & Gate\r\nLatitude: " + Math.Round(35 + 40.812 / 60, 8).ToString(CultureInfo.InvariantCulture) + "°\r\nLongitude: " + Math.Round(139 + 46.102 / 60, 8).ToString(CultureInfo.InvariantCulture) + "°\r\nAltitude: 21.0 m";
			Assert.Equal(caption, app.Text("_labfile"));
			// A file without a placemark name is refused and leaves the next file free to open.
			app.Answers("Yes");
			app.Pick("_lstfiles", 1);
			Assert.StartsWith("Basic4ppc: An error occurred on sub _fileopenshow.", app.LastDialog);
			File.Delete(broken);
			app.Pick("_lstfiles", 0);
			Assert.Equal(caption, app.Text("_labfile"));

			// Each view button starts an outside program, which HostsLog reads back: the KML file
			// in the earth viewer, or the position in a map URL.
			app.Click("_buttviewge");
			Assert.Equal("googleearth.exe " + file, HostsLog());
			app.Click("_buttviewgoo");
			Assert.Equal("iexplore.exe http://maps.google.com/?q=" + Latitude + "%2C" + Longitude + "&iwloc=addr&ie=UTF8&om=&z=15&ll=" + Latitude + "%2C" + Longitude, HostsLog());
			app.Click("_mnuopenge");
			Assert.Equal("iexplore.exe http://maps.google.com/maps?f=q&output=html&zoom=3&q=" + Latitude + "%2C" + Longitude, HostsLog());

			app.Answers("Yes");
			app.Click("_buttfiledelete");
			Assert.Equal("File Manager: Delete IMG_0001.jpg.kml?", app.LastDialog);
			Assert.False(File.Exists(file));
			Assert.Equal(0, app.Get(() => app.C<ListBox>("_lstfiles").Items.Count));

			// Choosing another folder and then the now empty MyCamera asks to delete it; Yes
			// removes it, and only quicksave is left in the list.
			app.Pick("_lstdirs", 1);
			app.Answers("Yes");
			app.Pick("_lstdirs", 0);
			Assert.Equal("File Manager: Delete empty document?", app.LastDialog);
			Assert.False(Directory.Exists(Path.Combine(Documents, "MyCamera")));
			Assert.Equal("quicksave 1", app.Get(() => app.C<ListBox>("_lstdirs").Items[0] + " " + app.C<ListBox>("_lstdirs").Items.Count));
		}
	}

	[Fact]
	public void CombineWritesEveryPlacemarkOfTheDocumentWithTheStylesOnce()
	{
		string combined = Path.Combine(App.Folder, "combined.kml");
		File.Delete(combined);
		using (App app = new App())
		{
			GpsTests.Connect(app, GpsTests.Fix());
			Save(app, "First");
			string second = Save(app, "Second");
			app.Click("_buttgoomanage");
			app.Answers("=" + combined);
			app.Click("_buttcombine");
			// The prompt offers the document name plus .kml as the default target.
			Assert.Contains("MyCamera.kml", app.Dialogs[app.DialogCount - 2]);
			Assert.Equal("File Manager: Combined KML saved.", app.LastDialog);
			string kml = File.ReadAllText(combined);
			// The style block appears once, however many placemarks follow it.
			Assert.Single(Rx.Matches(kml, "<Style id=\"sn_camera_copy1\">"));
			Assert.Equal(2, Rx.Matches(kml, "<Placemark>").Count);
			Assert.Contains("<name>First</name>", kml);
			Assert.EndsWith("</Placemark>\r\n</Document>\r\n</kml>\r\n", kml);

			int dialogs = app.DialogCount;
			// With no document chosen, combining does nothing and shows no dialog at all.
			app.Do(() => app.C<ListBox>("_lstdirs").SelectedIndex = -1);
			app.Click("_buttcombine");
			Assert.Equal(dialogs, app.DialogCount);

			app.Pick("_lstdirs", 0);
			File.Delete(second);
			// The second answer meets a further Yes/No question; a missing source file then aborts
			// with an error.
			app.Answers("=" + combined, "Yes");
			app.Click("_buttcombine");
			Assert.StartsWith("File Manager: Error combining the KML files.", app.LastDialog);
		}
	}
}
