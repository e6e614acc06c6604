/*
 * Turns GPS fixes into status text and KML placemark files, and manages the folders of saved KML
 * files under b4pdir\documents. _gps_gpsdecoded copies the fix into the shared fields var_geo_lat
 * and var_geo_lon and paints a status panel, using _gps2degrees for degree text.
 * _buttgoosave_click checks the input, builds the target path, calls _createkml and advances
 * var_imgcnt only when that call does not return "false". _loadkmlfiles fills the folder list,
 * _getkmlfiles fills the file list for one folder, and _lstdirs_selectionchanged links the two.
 * Both file writers borrow the htStreams key "c1" and remove it once done.
 */
using System.Windows.Forms;
using IO = System.IO;
namespace Dbasic {
public partial class b4p {
/// <summary>
/// Formats a decimal-degree string as D°MM'SS.hh" text. For example, -35.5125 gives 35 degrees,
/// 30.75 minutes, 45 seconds and "-35°30'45.00"", though float error can shift the last digits. An
/// empty string is treated as 0.
/// </summary>
private string _gps2degrees( string var_x) {
try {
string var_deg = "";
string var_min = "";
string var_sec = "";
string var_l = "";
string var_fmt_sc = "";
string var_fmt_sc2 = "";
string var_fmt = "";
// Minutes and seconds are derived from the absolute value, so the sign is applied to the degrees
// only afterwards.
var_deg = System.Math.Floor(System.Math.Abs((var_x == "" ? 0d : double.Parse(var_x, cul)))).ToString(cul);
var_min = ((System.Math.Abs((var_x == "" ? 0d : double.Parse(var_x, cul)))-double.Parse(var_deg, cul))*60).ToString(cul);
var_sec = ((double.Parse(var_min, cul)-System.Math.Floor(double.Parse(var_min, cul)))*60).ToString(cul);
var_l = ((double.Parse(var_sec, cul)-System.Math.Floor(double.Parse(var_sec, cul)))*100).ToString(cul);
if((var_x == "" ? 0d : double.Parse(var_x, cul)) < 0) {
var_deg = ((0-double.Parse(var_deg, cul))).ToString(cul);
};
// Every format is "d2", so each part takes the integer branch: it is cast to int, which truncates,
// then zero-padded to two digits.
string[] var_parts = new string[8];
var_fmt = "D2".ToLower(cul);
var_parts[0] = (var_fmt[0] != 'd' ? (double.Parse(var_deg, cul)).ToString(var_fmt, cul) : ((int)(double.Parse(var_deg, cul))).ToString(var_fmt, cul));
var_parts[1] = '°'.ToString(cul);
var_fmt_sc = "D2".ToLower(cul);
var_parts[2] = (var_fmt_sc[0] != 'd' ? (double.Parse(var_min, cul)).ToString(var_fmt_sc, cul) : ((int)(double.Parse(var_min, cul))).ToString(var_fmt_sc, cul));
var_parts[3] = "'";
var_fmt_sc = "D2".ToLower(cul);
var_parts[4] = (var_fmt_sc[0] != 'd' ? (double.Parse(var_sec, cul)).ToString(var_fmt_sc, cul) : ((int)(double.Parse(var_sec, cul))).ToString(var_fmt_sc, cul));
var_parts[5] = ".";
var_fmt_sc2 = "D2".ToLower(cul);
// Hundredths of a second are truncated rather than rounded.
var_parts[6] = (var_fmt_sc2[0] != 'd' ? (double.Parse(var_l, cul)).ToString(var_fmt_sc2, cul) : ((int)(double.Parse(var_l, cul))).ToString(var_fmt_sc2, cul));
var_parts[7] = '"'.ToString(cul);
return string.Concat(var_parts);
}
catch(System.Exception _ex)
{
ShowError(_ex, "_gps2degrees");
return "";
}
}
/// <summary>
/// Writes the settings to shashin.ini in b4pdir, one value per line. The lines carry no keys, so
/// each value is known only by its position.
/// </summary>
private string _savegpsinifile() {
try {
string var_app = "";
htStreams.Add("c1", new CStreamWriter(IO.Path.Combine(b4pdir,"shashin.ini"), false, System.Text.Encoding.UTF8));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_cmbgpsport.SelectedIndex.ToString(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_cmbgpsrate.SelectedIndex.ToString(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_txtauthor.Text);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_txtserver.Text);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_chkampm.Checked.ToString(cul).ToLower(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_chkaddnamedate.Checked.ToString(cul).ToLower(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_chktokyo.Checked.ToString(cul).ToLower(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_txtdocument.Text);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(var_dummy);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_cmbpfile.SelectedIndex.ToString(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(var_imgcnt);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_cmbextention.SelectedIndex.ToString(cul));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(var_geo_lat);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(var_geo_lon);
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(_chkdst.Checked.ToString(cul).ToLower(cul));
// Pads the file with twenty "0" lines after the fifteen real values.
for(var_app = "1"; double.Parse(var_app, cul)<=20; var_app = (double.Parse(var_app, cul)+1).ToString(cul)) {
((System.IO.StreamWriter)htStreams["c1"]).WriteLine("0");
}
// Closing and removing "c1" frees the key for the next writer, such as _createkml.
if(htStreams.Contains("c1")) {
((IStream)htStreams["c1"]).Close();
htStreams.Remove("c1");
System.GC.Collect();
}
return "";
}
catch(System.Exception _ex)
{
// Releases the stream on failure so the "c1" key is not left behind.
if(htStreams.Contains("c1")) {
((IStream)htStreams["c1"]).Close();
htStreams.Remove("c1");
}
ShowError(_ex, "_savegpsinifile");
return "";
}
}
/// <summary>
/// _signallost("0") returning "false" means a usable fix. Only then are the shared coordinate
/// fields updated and the panel redrawn.
/// </summary>
private string _gps_gpsdecoded() {
try {
string a = "";
if(_signallost("0") == "false") {
var_geo_lat = _gps.DecimalLatitude.ToString(cul);
var_geo_lon = _gps.DecimalLongitude.ToString(cul);
var_geo_alt = _gps.Altitude;
_imgsat.MyBitmap = Other.GetBitmapFromString("ant-on.gif");
_buttantenna.MyBitmap = Other.GetBitmapFromString("ant-on.gif");
a = "Date: " + _gps2date(_gps.UTCDate) + "\r\n";
a = a + "Time: " + _gps2time(_gps.UTCTime) + " UTC\r\n";
a = a + "Latitude: " + _gps.LatitudeHemisphere + " " + _gps2degrees(var_geo_lat) + "\r\n";
a = a + "Longitude: " + _gps.LongitudeHemisphere + " " + _gps2degrees(var_geo_lon) + "\r\n";
a = a + "Altitude: " + var_geo_alt + " m\r\n";
a = a + "Satellites: " + _gps.NumberOfSatellites;
// var_fg scales the 240x136 background to the screen. An empty var_fg gives a zero-sized image.
_frmgps.drawImage(_frmgps.graphics, Other.GetBitmapFromString("images\\screen.bmp"), 0, 0, (int)(240*(var_fg == "" ? 0d : double.Parse(var_fg, cul))), (int)(136*(var_fg == "" ? 0d : double.Parse(var_fg, cul))));
// The text block is placed at 15 scaled pixels from the top-left corner.
_frmgps.drawString(_frmgps.graphics, a, 11, (int)(15*(var_fg == "" ? 0d : double.Parse(var_fg, cul))), (int)(15*(var_fg == "" ? 0d : double.Parse(var_fg, cul))), 400, 400, System.Drawing.Color.Black);
} else {
_imgsat.MyBitmap = Other.GetBitmapFromString("ant-off.gif");
_buttantenna.MyBitmap = Other.GetBitmapFromString("ant-off.gif");
};
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_gps_gpsdecoded");
return "";
}
}
/// <summary>
/// The timer is stopped while the modal box is open so that ticks cannot stack up more boxes.
/// _createkml reads the same Enabled flag to mark output.
/// </summary>
private string _timerreg_tick() {
try {
_timerreg.Enabled = bool.Parse("false".ToLower(cul));
((int)MessageBox.Show("Please register Shashin.\r\nhttp://www.torvetro.example/pocket/shashin.html", " Unregistered Software", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
_timerreg.Enabled = bool.Parse("true".ToLower(cul));
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_timerreg_tick");
return "";
}
}
/// <summary>
/// Rebuilds the folder list. _aldirs and _lstdirs are filled in the same sorted order, so a list
/// index also indexes _aldirs.
/// </summary>
private string _loadkmlfiles() {
try {
string var_i = "";
_lstdirs.Items.Clear();
_aldirs.Clear();
Other.DirSearch("_aldirs", b4pdir + "\\documents", "*").ToString(cul);
_aldirs.Sort(Other.GetComparar(1));
// When no folders are found, Count-1 is -1 and the loop does not run.
for(var_i = "0"; double.Parse(var_i, cul)<=_aldirs.Count-1; var_i = (double.Parse(var_i, cul)+1).ToString(cul)) {
_lstdirs.Items.Add(System.IO.Path.GetFileName(_aldirs[(int)(double.Parse(var_i, cul))].ToString()));
};
if(_aldirs.Count > 0) {
_lstdirs.SelectedIndex = 0;
};
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_loadkmlfiles");
return "";
}
}
/// <summary>
/// var_sv becomes the DST flag, "1" or "0", printed in the KML date line.
/// </summary>
private string _chkdst_click() {
try {
if(_chkdst.Checked.ToString(cul).ToLower(cul) == "true") {
var_sv = "1";
} else {
var_sv = "0";
};
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_chkdst_click");
return "";
}
}
private string _ni_click() {
try {
_frmgps.show();
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_ni_click");
return "";
}
}
/// <summary>
/// Closes the main form when one exists; otherwise it ends the program directly.
/// </summary>
private string _mnuexit_click() {
try {
if (mainForm != null) mainForm.Close();
else CloseProgram();
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_mnuexit_click");
return "";
}
}
/// <summary>
/// Builds one KML placemark document and writes it to var_f. var_s is the server prefix for the
/// image, var_tx the placemark name, var_k the description and var_ph the photo name. It returns
/// "false" only on an exception.
/// </summary>
private string _createkml( string var_f, string var_s, string var_tx, string var_k, string var_ph) {
try {
string var_p = "";
if(!CompareEqual(var_s, "")) {
if(var_s[var_s.Length-1].ToString(cul) != "/") {
var_s = var_s + "/";
};
};
// Line breaks in the description become HTML breaks, because the description is placed inside
// CDATA.
var_k = var_k.Replace("\r\n","<br />");
// Called before the LookAt and Point elements read var_ggl, var_ggb and var_ggh.
_pickcoordinates();
var_p = var_p + "<?xml version=" + '"'.ToString(cul) + "1.0" + '"'.ToString(cul) + " encoding=" + '"'.ToString(cul) + "UTF-8" + '"'.ToString(cul) + "?>\r\n";
var_p = var_p + "<kml xmlns=" + '"'.ToString(cul) + "http://earth.google.com/kml/2.2" + '"'.ToString(cul) + ">\r\n";
var_p = var_p + "<Document>\r\n";
// The document name and placemark name are XML-escaped. The CDATA description text is not.
var_p = var_p + "	<name>" + System.Security.SecurityElement.Escape(_txtdocument.Text) + "</name>\r\n";
var_p = var_p + "	<Style id=" + '"'.ToString(cul) + "sn_camera_copy1" + '"'.ToString(cul) + ">\r\n";
var_p = var_p + "		<IconStyle>\r\n";
var_p = var_p + "			<color>ffffaa55</color>\r\n";
var_p = var_p + "			<Icon>\r\n";
var_p = var_p + "				<href>http://maps.google.com/mapfiles/kml/shapes/camera.png</href>\r\n";
var_p = var_p + "			</Icon>\r\n";
var_p = var_p + "			<hotSpot x=" + '"'.ToString(cul) + "0.5" + '"'.ToString(cul) + " y=" + '"'.ToString(cul) + "0" + '"'.ToString(cul) + " xunits=" + '"'.ToString(cul) + "fraction" + '"'.ToString(cul) + " yunits=" + '"'.ToString(cul) + "fraction" + '"'.ToString(cul) + "/>\r\n";
var_p = var_p + "		</IconStyle>\r\n";
var_p = var_p + "		<LabelStyle>\r\n";
var_p = var_p + "			<color>ff00ffff</color>\r\n";
var_p = var_p + "		</LabelStyle>\r\n";
var_p = var_p + "		<ListStyle>\r\n";
var_p = var_p + "		</ListStyle>\r\n";
var_p = var_p + "	</Style>\r\n";
// The normal key maps to sn_camera_copy1 and highlight maps to sh_camera_copy1. These ids must
// match the Style ids and the styleUrl at the placemark.
var_p = var_p + "	<StyleMap id=" + '"'.ToString(cul) + "msn_camera_copy1" + '"'.ToString(cul) + ">\r\n";
var_p = var_p + "		<Pair>\r\n";
var_p = var_p + "			<key>normal</key>\r\n";
var_p = var_p + "			<styleUrl>#sn_camera_copy1</styleUrl>\r\n";
var_p = var_p + "		</Pair>\r\n";
var_p = var_p + "		<Pair>\r\n";
var_p = var_p + "			<key>highlight</key>\r\n";
var_p = var_p + "			<styleUrl>#sh_camera_copy1</styleUrl>\r\n";
var_p = var_p + "		</Pair>\r\n";
var_p = var_p + "	</StyleMap>\r\n";
var_p = var_p + "	<Style id=" + '"'.ToString(cul) + "sh_camera_copy1" + '"'.ToString(cul) + ">\r\n";
var_p = var_p + "		<IconStyle>\r\n";
var_p = var_p + "			<color>ffffaa55</color>\r\n";
var_p = var_p + "			<scale>1.0</scale>\r\n";
var_p = var_p + "			<Icon>\r\n";
var_p = var_p + "				<href>http://maps.google.com/mapfiles/kml/shapes/camera.png</href>\r\n";
var_p = var_p + "			</Icon>\r\n";
var_p = var_p + "			<hotSpot x=" + '"'.ToString(cul) + "0.5" + '"'.ToString(cul) + " y=" + '"'.ToString(cul) + "0" + '"'.ToString(cul) + " xunits=" + '"'.ToString(cul) + "fraction" + '"'.ToString(cul) + " yunits=" + '"'.ToString(cul) + "fraction" + '"'.ToString(cul) + "/>\r\n";
var_p = var_p + "		</IconStyle>\r\n";
var_p = var_p + "		<LabelStyle>\r\n";
var_p = var_p + "			<color>ff00ffff</color>\r\n";
var_p = var_p + "		</LabelStyle>\r\n";
var_p = var_p + "		<ListStyle>\r\n";
var_p = var_p + "		</ListStyle>\r\n";
var_p = var_p + "	</Style>\r\n";
var_p = var_p + "	<Placemark>\r\n";
var_p = var_p + "		<name>" + System.Security.SecurityElement.Escape(var_tx) + "</name>\r\n";
var_p = var_p + "		<description><![CDATA[\r\n";
var_p = var_p + "		<!--THIS IS THE LOCATION OF YOUR PHOTO FILE-->\r\n";
var_p = var_p + "		<img src=" + '"'.ToString(cul) + var_s + var_ph.ToLower(cul) + '"'.ToString(cul) + " />\r\n";
var_p = var_p + "   <br /><br />" + var_k + "\r\n";
if(_chkaddnamedate.Checked.ToString(cul).ToLower(cul) == "true") {
var_p = var_p + "<br /><br />Author: " + _txtauthor.Text + "<br>\r\n";
if(_chkampm.Checked.ToString(cul).ToLower(cul) == "true") {
// "mm/dd/yyyy" becomes "MM/dd/yyyy" after the m-to-M swap. The time replaces leave "hh:mm:ss tt"
// unchanged, giving 12-hour time.
dateFormat = "mm/dd/yyyy".ToLower(cul).Replace("m","M");
timeFormat = "hh:mm:ss tt".Replace("M","m").Replace("S","s").Replace("T","t");
} else {
// The 24-hour branch yields "dd/MM/yyyy" and "HH:mm:ss".
dateFormat = "dd/mm/yyyy".ToLower(cul).Replace("m","M");
timeFormat = "HH:mm:ss".Replace("M","m").Replace("S","s").Replace("T","t");
};
// The stamp uses the local clock at save time, not the GPS UTC time.
var_p = var_p + "Date: " + System.DateTime.Now.ToString(dateFormat, cul) + " " + System.DateTime.Now.ToString(timeFormat, cul) + " GMT " + _gettimezone() + "H DST=" + var_sv + "\r\n";
};
var_p = var_p + "<br /><br /><font size=" + '"'.ToString(cul) + "-1" + '"'.ToString(cul) + ">generated with torvetro shashin</font><br />\r\n";
// While the registration timer runs, each saved file is marked UNREGISTERED.
if(_timerreg.Enabled.ToString(cul).ToLower(cul) == "true") {
var_p = var_p + "UNREGISTERED\r\n";
};
var_p = var_p + "]]></description>\r\n";
var_p = var_p + "		<LookAt id=" + '"'.ToString(cul) + "khLookAt532" + '"'.ToString(cul) + ">\r\n";
var_p = var_p + "			<longitude>" + var_ggl + "</longitude>\r\n";
var_p = var_p + "			<latitude>" + var_ggb + "</latitude>\r\n";
var_p = var_p + "			<altitude>" + var_ggh + "</altitude>\r\n";
var_p = var_p + "			<range>3000</range>\r\n";
var_p = var_p + "			<tilt>0</tilt>\r\n";
var_p = var_p + "			<heading>0</heading>\r\n";
var_p = var_p + "			<altitudeMode>relativeToGround</altitudeMode>\r\n";
var_p = var_p + "		</LookAt>\r\n";
var_p = var_p + "		<styleUrl>#msn_camera_copy1</styleUrl>\r\n";
var_p = var_p + "		<Point id=" + '"'.ToString(cul) + "khPoint687" + '"'.ToString(cul) + ">\r\n";
// KML lists longitude first, then latitude, with altitude fixed at 0.
var_p = var_p + "			<coordinates>" + var_ggl + "," + var_ggb + ",0</coordinates>\r\n";
var_p = var_p + "		</Point>\r\n";
var_p = var_p + "	</Placemark>\r\n";
var_p = var_p + "</Document>\r\n";
var_p = var_p + "</kml>\r\n";
htStreams.Add("c1", new CStreamWriter(IO.Path.Combine(b4pdir,var_f), false, System.Text.Encoding.UTF8));
((System.IO.StreamWriter)htStreams["c1"]).WriteLine(var_p);
if(htStreams.Contains("c1")) {
((IStream)htStreams["c1"]).Close();
htStreams.Remove("c1");
System.GC.Collect();
};
((int)MessageBox.Show("KML for Google Earth saved.", " Photo Place File", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
return "";
}
catch(System.Exception _ex)
{
// The "false" result tells _buttgoosave_click not to advance the photo counter.
ShowError(_ex, "_createkml");
return "false";
}
}
/// <summary>
/// Does nothing without a selected file. The query puts latitude (var_ggb) before longitude
/// (var_ggl), with %2C as an encoded comma.
/// </summary>
private string _buttviewgoo_click() {
try {
if(_lstfiles.SelectedIndex<0) {
return "";
};
// On cPPC the compact HTML map form is opened instead of the full map page.
if(cPPC == "true") {
Other.Shell(var_browser, "http://maps.google.com/maps?f=q&output=html&zoom=3&q=" + var_ggb + "%2C" + var_ggl);
} else {
Other.Shell(var_browser, "http://maps.google.com/?q=" + var_ggb + "%2C" + var_ggl + "&iwloc=addr&ie=UTF8&om=&z=15&ll=" + var_ggb + "%2C" + var_ggl);
};
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_buttviewgoo_click");
return "";
}
}
/// <summary>
/// Refreshes the file list for the chosen folder. If the folder is empty and the value is not
/// "quicksave", it offers to delete the folder.
/// </summary>
private string _lstdirs_selectionchanged( string var_index, string var_value) {
try {
string var_i = "";
_getkmlfiles(var_index);
if(_lstfiles.Items.Count<=0) {
if(CompareEqual(var_value, "quicksave")) {
return "";
};
var_i = ((int)MessageBox.Show("Delete empty document?", " File Manager", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
// No keeps the folder.
if(CompareEqual(var_i, ((int)DialogResult.No).ToString(cul))) {
return "";
};
// The non-recursive delete removes only an empty folder. The folder list is then rebuilt.
IO.Directory.Delete(IO.Path.Combine(b4pdir,b4pdir + "\\documents\\" + var_value), false);
_loadkmlfiles();
};
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_lstdirs_selectionchanged");
return "";
}
}
/// <summary>
/// Wraps an angle into the range 0 to under 360. For example, -30 gives -30 - (-1)*360 = 330, and
/// 725 gives 725 - 2*360 = 5. An empty string gives 0.
/// </summary>
private string _ang( string var_x) {
try {
return (((var_x == "" ? 0d : double.Parse(var_x, cul)) - System.Math.Floor((var_x == "" ? 0d : double.Parse(var_x, cul)) / 360) * 360)).ToString(cul);
}
catch(System.Exception _ex)
{
ShowError(_ex, "_ang");
return "";
}
}
/// <summary>
/// Refresh and DoEvents let the files form paint before the handler returns.
/// </summary>
private string _buttgoomanage_click() {
try {
_loadkmlfiles();
if(cPPC == "true") {
// On cPPC the button is resized to 105 scaled pixels to fit the shorter label.
_buttviewgoo.Width = (int)(105*(var_fg == "" ? 0d : double.Parse(var_fg, cul)));
_buttviewgoo.Text = "View in GM";
};
_frmfiles.show();
_frmfiles.Refresh();
System.Windows.Forms.Application.DoEvents();
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_buttgoomanage_click");
return "";
}
}
/// <summary>
/// Decrements the photo counter without a lower bound, then rebuilds the file name from it.
/// </summary>
private string _buttphotodn_click() {
try {
var_imgcnt = ((var_imgcnt == "" ? 0d : double.Parse(var_imgcnt, cul))-1).ToString(cul);
_setfilename();
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_buttphotodn_click");
return "";
}
}
/// <summary>
/// The checks run in order: a name that is not empty and does not start with a space, a GPS signal,
/// the folder, an overwrite prompt, and finally the save.
/// </summary>
private string _buttgoosave_click() {
try {
string var_gp = "";
_txtgooname.Focus();
if(_txtgooname.Text == "" || Other.SubString(_txtgooname.Text, 0, 1) == " ") {
((int)MessageBox.Show("No filename specified.", " Shashin", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
return "";
};
// _signallost("1") returning "true" aborts the save.
if(_signallost("1").ToLower(cul) == "true") {
return "";
};
// CreateDirectory leaves an existing document folder as it is.
IO.Directory.CreateDirectory(IO.Path.Combine(b4pdir,b4pdir + "\\documents\\" + _txtdocument.Text));
var_gp = b4pdir + "\\documents\\" + _txtdocument.Text + "\\" + _txtgooname.Text + ".kml";
if(System.IO.File.Exists(IO.Path.Combine(b4pdir,var_gp)).ToString(cul).ToLower(cul) == "true") {
// No leaves the existing file and the photo counter unchanged.
if(((int)MessageBox.Show("File exists. Overwrite?", " Save KML", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul) == ((int)DialogResult.No).ToString(cul)) {
return "";
};
};
if(_createkml(var_gp, _txtserver.Text, _txttitle.Text, _txtdescription.Text, _txtgooname.Text) == "false") {
return "";
};
// The counter moves forward only after a successful save, so the next photo gets a new name.
var_imgcnt = ((var_imgcnt == "" ? 0d : double.Parse(var_imgcnt, cul))+1).ToString(cul);
_setfilename();
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_buttgoosave_click");
return "";
}
}
/// <summary>
/// Stops the compass timer when its form closes, so it no longer fires in the background.
/// </summary>
private string _frmcompass_close() {
try {
_timercomp.Enabled = bool.Parse("false".ToLower(cul));
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_frmcompass_close");
return "";
}
}
/// <summary>
/// Fills _alfiles and _lstfiles in the same sorted order for the folder at var_index in _aldirs. An
/// empty index means 0, and an index out of range is reported through ShowError.
/// </summary>
private string _getkmlfiles( string var_index) {
try {
string var_i = "";
_alfiles.Clear();
_lstfiles.Items.Clear();
Other.FileSearch("_alfiles", _aldirs[(int)(var_index == "" ? 0d : double.Parse(var_index, cul))].ToString(), "*").ToString(cul);
_alfiles.Sort(Other.GetComparar(1));
for(var_i = "0"; double.Parse(var_i, cul)<=_alfiles.Count-1; var_i = (double.Parse(var_i, cul)+1).ToString(cul)) {
_lstfiles.Items.Add(System.IO.Path.GetFileName(_alfiles[(int)(double.Parse(var_i, cul))].ToString()));
};
if(_alfiles.Count > 0) {
_lstfiles.SelectedIndex = 0;
};
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_getkmlfiles");
return "";
}
}
/// <summary>
/// Forwards the menu item to the settings button handler.
/// </summary>
private string _mnugpssetting_click() {
try {
_buttsetting_click();
return "";
}
catch(System.Exception _ex)
{
ShowError(_ex, "_mnugpssetting_click");
return "";
}
}
}
}
