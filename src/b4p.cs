using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Reflection;
using Dbasic.EnhancedControls;
namespace Dbasic
{
		public partial class b4p // app Shashin: startup subname 5E49806C 
		{
			 // object region 75311180 
			public System.Collections.CaseInsensitiveComparer caseNotCompare;
			public System.Collections.Comparer caseCompare;
			public CCompareNumbers numbersCompare;
			private Other Other;
			// object endregion 75311180 
			public string dateFormat;
			public string timeFormat;
			public string b4pdir;
			private string[] var_args;
			private string cPPC;
			public System.Threading.Thread tdRunning;
			public System.Exception lastError;
			private static void Main(string[] args)
			{
				b4p inst;
				inst = new b4p(args);
			}

			private void AddRuntimeEvent(string name, string eventName, string subName)
			{
				if (htControls[name] is IEnhancedControl)
					((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName, subName);
				else
					CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
			}

			public bool CompareEqual(string rSide, string lSide)
			{
				// Treats an empty string and "0" as equal, because empty variables count as zero
				// everywhere in this class. For example, CompareEqual("", "0") returns true, but
				// CompareEqual("", "1") returns false.
				if ((lSide == "" && rSide == "0") || (lSide == "0" && rSide == ""))
					return true;
				return lSide == rSide;
			}

			/// <summary>
			/// Returns true when the program is quitting, either already or because the user chose
			/// No. Returns false when the user chose to continue.
			/// </summary>
			public bool ShowError(System.Exception ex, string subName)
			{
				Cursor.Current = Cursors.Default;
				// Once shutdown has begun, errors are not reported, so closing does not show a
				// chain of dialogs.
				if (quitFlag)
					return true;
				// Running timers are paused while the dialog is open, so a timer that keeps
				// failing cannot stack up error dialogs. Only the timers that were running before
				// are restarted.
				ArrayList stoppedTimers = new ArrayList();
				foreach (DictionaryEntry entry in htControls)
				{
					System.Windows.Forms.Timer runningTimer = entry.Value as System.Windows.Forms.Timer;
					if (runningTimer != null && runningTimer.Enabled)
					{
						runningTimer.Enabled = false;
						stoppedTimers.Add(runningTimer);
					}
				}
				if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1) == DialogResult.No)
				{
					quitFlag = true;
					if (mainForm != null) mainForm.Close();
					return true;
				}
				foreach (System.Windows.Forms.Timer stoppedTimer in stoppedTimers)
				{
					stoppedTimer.Enabled = true;
				}
				return false;
			}

			public void CloseProgram()
			{
				quitFlag = true;
				shownForm = null;
				if (CEnhancedObject.htShemotAzamim != null)
					CEnhancedObject.htShemotAzamim.Clear();
				foreach (DictionaryEntry entry in htStreams)
				{
					((IStream)entry.Value).Close();
				}
				htStreams.Clear();
				foreach (DictionaryEntry entry in htControls)
				{
					object control = entry.Value;
					// The main form is skipped here so it is not closed while it is being disposed
					// of; it is disposed with the other controls below.
					if (control is Dbasic.EnhancedControls.CEnhancedForm && control != mainForm)
						((Dbasic.EnhancedControls.CEnhancedForm)control).Close();
					else if (control is System.Windows.Forms.Timer)
						((System.Windows.Forms.Timer)control).Enabled = false;
					// Dispose errors are ignored so that one bad control does not stop cleanup of
					// the rest.
					try
					{
						if (control != null && control is IDisposable)
							((IDisposable)control).Dispose();
					}
					catch
					{
					}
				}
				htControls.Clear();
				GC.Collect();
				Cursor.Current = Cursors.Default;
			}

			 // object region form F1AF92CA 
			public Dbasic.EnhancedControls.CEnhancedForm mainForm = null;
			// object endregion form F1AF92CA 
			// object region form1686687
			public Dbasic.EnhancedControls.CEnhancedForm shownForm = null;
			// object endregion form1686687
			// object region transparent
			public Color transColor = Color.Violet;
			// object endregion transparent
			// object region palette
			public SolidBrush foreBrush = new SolidBrush(Color.Violet);
			// object endregion palette
			// object region CEnhancedObject
			public Dbasic.EnhancedControls.CEnhancedObject CEnhancedObject = null;
			// object endregion CEnhancedObject
			// object region terminate
			public bool quitFlag = false;
			// object endregion terminate
			public System.Collections.Hashtable htSubs = new System.Collections.Hashtable();
			public System.Collections.Hashtable htControls = new System.Collections.Hashtable();
			public System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
			public string sender = "";
			public System.Collections.Hashtable htStreams = new System.Collections.Hashtable();
			private System.Random rnd = new System.Random();

			 // object region the 1 subs 
			// object region matured
			// subname: aboutclick
			private Dbasic.EnhancedControls.CEnhancedForm _frmabout = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _lababout = null;
			// object endregion matured
			// object region cancompass
			// subname: _compass
			private Dbasic.EnhancedControls.CEnhancedForm _frmcompass = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imagebutton110 = null;
			private Dbasic.EnhancedControls.CEnhancedTimer _timercomp = null;
			// object endregion cancompass
			// object region imgbuttaz
			// subname: _imgbuttaz_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _imgbuttaz = null;
			// object endregion imgbuttaz
			// object region imgbuttalt
			// subname: _imgbuttalt_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _imgbuttalt = null;
			// object endregion imgbuttalt
			// object region imgbuttupdate
			// subname: _imgbuttupdate_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _imgbuttupdate = null;
			// object endregion imgbuttupdate
			// object region frmhelp
			// subname: _help
			private Dbasic.EnhancedControls.CEnhancedForm _frmhelp = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imagebutton116 = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txthelp = null;
			// object endregion frmhelp
			// object region frmscancomports
			// subname: _mnuscancom_click
			private Dbasic.EnhancedControls.CEnhancedForm _frmscancomports = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imagebutton115 = null;
			private System.Collections.ArrayList _al1 = null;
			private Dbasic.EnhancedControls.CEnhancedListBox _lbcom = null;
			// object endregion frmscancomports
			// object region frmfiles
			// subname: _frmfiles_close
			private Dbasic.EnhancedControls.CEnhancedForm _frmfiles = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label169 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label168 = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imagebutton118 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _labfile = null;
			private System.Collections.ArrayList _aldirs = null;
			// object endregion frmfiles
			// object region cmd4
			// subname: _buttcombine_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttcombine = null;
			// object endregion cmd4
			// object region cmd5
			// subname: _buttviewgoo_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttviewgoo = null;
			// object endregion cmd5
			// object region cmd6
			// subname: _buttviewge_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttviewge = null;
			// object endregion cmd6
			// object region cmdhdelete
			// subname: _buttfiledelete_click
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttfiledelete = null;
			// object endregion cmdhdelete
			// object region google
			// subname: _buttgooglesave_click
			private System.Windows.Forms.SaveFileDialog _saved = null;
			private System.Collections.ArrayList _alfiles = null;
			private Dbasic.EnhancedControls.CEnhancedListBox _lstfiles = null;
			private Dbasic.EnhancedControls.CEnhancedListBox _lstdirs = null;
			// object endregion google
			// object region frmsavegoogle
			// subname: _frmsavegoogle_show
			private Dbasic.EnhancedControls.CEnhancedForm _frmsavegoogle = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imagebutton117 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label159 = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttphotodn = null;
			private Dbasic.EnhancedControls.CEnhancedCheckBox _chkaddnamedate = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttantenna = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttcaptionclear = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttdescclear = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttphotoup = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttgoomanage = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttgoosave = null;
			private Dbasic.EnhancedControls.CEnhancedCombo _cmbgoocom = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txtgooname = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txttitle = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txtdescription = null;
			private Dbasic.EnhancedControls.CEnhancedCombo _cmbextention = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label162 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label91 = null;
			private Dbasic.EnhancedControls.CEnhancedCheckBox _chkset = null;
			// object endregion frmsavegoogle
			// object region frmgps
			// subname: _frmgps_show
			private Dbasic.EnhancedControls.CEnhancedForm _frmgps = null;
			private System.Collections.ArrayList _alquick = null;
			private Dbasic.EnhancedControls.CEnhancedPanel _pansetting = null;
			private Dbasic.EnhancedControls.CEnhancedCheckBox _chkdst = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imagebutton119 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _labtz = null;
			private Dbasic.EnhancedControls.CEnhancedCombo _cmbpfile = null;
			private Dbasic.EnhancedControls.CEnhancedTimer _timerreg = null;
			private Dbasic.EnhancedControls.CEnhancedButton _butthelp = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txtgpsraw = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttsetting = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttsearchgpsport = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _imgsat = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttsavekml = null;
			private Dbasic.EnhancedControls.CEnhancedImageButton _buttopengps = null;
			private Dbasic.EnhancedControls.CEnhancedTimer _timer1 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label157 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label155 = null;
			private Dbasic.EnhancedControls.CEnhancedCombo _cmbgpsport = null;
			private Dbasic.EnhancedControls.CEnhancedCombo _cmbgpsrate = null;
			private Dbasic.EnhancedControls.CEnhancedCheckBox _chktokyo = null;
			private Dbasic.EnhancedControls.CEnhancedCheckBox _chkampm = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txtauthor = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txtdocument = null;
			private Dbasic.EnhancedControls.CEnhancedTextBox _txtserver = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label73 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label75 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label124 = null;
			private Dbasic.EnhancedControls.CEnhancedLabel _label158 = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnufile = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuabout = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuhelp = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuregister = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuupdate = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnusep1 = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnugpssetting = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuscancom = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnusep2 = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuraw = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnusep3 = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnubacklight = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnusep4 = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuminimize = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuexit = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuactions = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnugoogle = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnusep5 = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnusetsystemdatetime = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnuopenge = null;
			private Dbasic.EnhancedControls.CEnhancedMenu _mnucompass = null;
			// object endregion frmgps
			// object region bitwise
			private Bitwise.Bitwise _bit = null;
			// object endregion bitwise
			// object region registry
			private Registry.Registry _reg = null;
			// object endregion registry
			// object region sport1
			private Serial.Serial _serial1 = null;
			// object endregion sport1
			// object region device1
			private System.Hardware _hard = null;
			// object endregion device1
			// object region input1
			private ControlsExDevice.InputBox _input = null;
			// object endregion input1
			// object region converter
			private DecodeGPS.Converter _converter = null;
			// object endregion converter
			// object region systime
			private SysTime.SysTime _systime = null;
			// object endregion systime
			// object region gps1
			private DecodeGPS.GPS _gps = null;
			// object endregion gps1
			// object region regex
			private Regex.Regex _regex1 = null;
			private Regex.Match _match1 = null;
			// object endregion regex
			// object region notifyicon
			private NotifyIconNS.NotifyIcon _ni = null;
			// object endregion notifyicon
			// object region globalvar
			private object var_subkeys = null;
			// object endregion globalvar
			// object region globalvar2
			private object var_values = null;
			// object endregion globalvar2
			// object region globalvar3
			private object var_words = null;
			// object endregion globalvar3
			// object region globalvar4
			private object var_utm = null;
			// object endregion globalvar4
			// object region globalvar5
			private object var_zti = null;
			// object endregion globalvar5
			// object region globalvar6
			private object var_controls = null;
			// object endregion globalvar6
			// object region globalvar7
			private string var_fg = "";
			// object endregion globalvar7
			// object region globalvar8
			private string var_ggl = "";
			// object endregion globalvar8
			// object region globalvar9
			private string var_t = "";
			// object endregion globalvar9
			// object region globalvar10
			private string var_curfile = "";
			// object endregion globalvar10
			// object region globalvar11
			private string var_pi2 = "";
			// object endregion globalvar11
			// object region globalvar12
			private string var_sv = "";
			// object endregion globalvar12
			// object region globalvar13
			private string var_n = "";
			// object endregion globalvar13
			// object region globalvar14
			private string var_samples = "";
			// object endregion globalvar14
			// object region globalvar15
			private string var_raz = "";
			// object endregion globalvar15
			// object region globalvar16
			private string var_ggh = "";
			// object endregion globalvar16
			// object region globalvar17
			private string var_gpscnt = "";
			// object endregion globalvar17
			// object region globalvar18
			private string var_az = "";
			// object endregion globalvar18
			// object region globalvar19
			private string var_sl = "";
			// object endregion globalvar19
			// object region globalvar20
			private string var_zt = "";
			// object endregion globalvar20
			// object region globalvar21
			private string var_status = "";
			// object endregion globalvar21
			// object region globalvar22
			private string var_geo_lon = "";
			// object endregion globalvar22
			// object region globalvar23
			private string var_dez = "";
			// object endregion globalvar23
			// object region globalvar24
			private string var_pfile = "";
			// object endregion globalvar24
			// object region globalvar25
			private string var_ep = "";
			// object endregion globalvar25
			// object region globalvar26
			private string var_backlight = "";
			// object endregion globalvar26
			// object region globalvar27
			private string var_jd = "";
			// object endregion globalvar27
			// object region globalvar28
			private string var_gl = "";
			// object endregion globalvar28
			// object region globalvar29
			private string var_dummy = "";
			// object endregion globalvar29
			// object region globalvar30
			private string var_imgcnt = "";
			// object endregion globalvar30
			// object region globalvar31
			private string var_gb = "";
			// object endregion globalvar31
			// object region globalvar32
			private string var_honyaku = "";
			// object endregion globalvar32
			// object region globalvar33
			private string var_geo_lat = "";
			// object endregion globalvar33
			// object region globalvar34
			private string var_ggb = "";
			// object endregion globalvar34
			// object region globalvar35
			private string var_gpson = "";
			// object endregion globalvar35
			// object region globalvar36
			private string var_pnpid = "";
			// object endregion globalvar36
			// object region globalvar37
			private string var_regkey = "";
			// object endregion globalvar37
			// object region globalvar38
			private string var_pi = "";
			// object endregion globalvar38
			// object region globalvar39
			private string var_ho = "";
			// object endregion globalvar39
			// object region globalvar40
			private string var_geo_alt = "";
			// object endregion globalvar40
			// object region globalvar41
			private string var_rad = "";
			// object endregion globalvar41
			// object region globalvar42
			private string var_browser = "";
			// object endregion globalvar42
			private int err_buttopengps_click = 0;
			private int err_setfilename = 0;
			private int err_cmbgpsport_selectionchanged = 0;
			private int err_mnuscancom_click = 0;
			private int err_mnusetsystemdatetime_click = 0;
			private int err_buttcombine_click = 0;
			public b4p(string[] args) // app Shashin: startup subname 5E49806C 
			{
				var_args = args;
				try
				{
					 // object region CEnhancedObject
					CEnhancedObject = new Dbasic.EnhancedControls.CEnhancedObject(this);
					// object endregion CEnhancedObject
					// object region otherclass
					this.Other = new Other(this);
					// object endregion otherclass
					 // object region datetimeformat
					dateFormat = "MM/dd/yyyy";
					timeFormat = "HH:mm";
					// object endregion datetimeformat
					 // object region 65354809: Initialize
					tdRunning = System.Threading.Thread.CurrentThread;
					// CodeBase is a URI, so the directory name keeps a "file:\" prefix of 6
					// characters on Windows, or "file:" before a Unix path ("file:/home/...") under
					// Mono. That prefix is removed below.
					b4pdir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
					cPPC = "true";
					if (b4pdir.StartsWith("file:\\") || b4pdir.StartsWith("file:/"))
					{
						b4pdir = b4pdir.Remove(0, b4pdir.StartsWith("file:\\") ? 6 : 5);
						// cPPC becomes "false" only when the prefix is present and the platform is
						// not Windows CE. It gates calls that exist only on the device, such as
						// the backlight.
						if (System.Environment.OSVersion.Platform != PlatformID.WinCE)
							cPPC = "false";
					}
					// object endregion 65354809: Initialize
					 // object region init
					initialize();
					// object endregion init
					 // object region App_start
					_globals();
					_app_start();
					// object endregion App_start
					if (shownForm != null) Application.Run(shownForm);
				}
				catch (System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Error loading program.\n" + ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			 // subname: _globals  9A01FDAA 
			private string _globals()
			{
				try
				{
					 // object region 9A01FDAA
					var_backlight = "false";
					// These constants are stored as strings and parsed on each use. var_pi2 is 2π,
					// and var_rad is the number of degrees in one radian (180/π).
					var_pi = "3.14159265358979";
					var_pi2 = "6.28318530717958";
					var_rad = "57.2957795130824";
					var_subkeys = new string[0];
					var_values = new string[0];
					var_words = new string[0];
					var_sv = "0";
					var_fg = "1";
					// object endregion 9A01FDAA
					// object region 281c296d
					var_utm = new double[0];
					var_zti = new byte[0];
					// object endregion 281c296d
					// object region 77d48c08
					var_controls = new string[0];
					// object endregion 77d48c08
					 // object region var_honyaku
					var_honyaku = "2B17FC5D";
					// object endregion var_honyaku
					 // object region var_regkey
					var_regkey = "Software\\ZalroVia\\Shashin";
					// object endregion var_regkey
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_globals");
					return "";
				}
			}
			// subname: _cmbextention_selectionchanged  5EC0B672 
			private string _cmbextention_selectionchanged(string var_index, string var_value)
			{
				string var_x = "";
				try
				{
					// object region 5EC0B672
					var_x = _txtgooname.Text.IndexOf(".", 0).ToString(cul);
					// Cuts the name at the first dot only when that dot is not the first
					// character. For example, "track.kml" with ".gpx" chosen becomes "track.gpx".
					// A name that starts with a dot, with an index of 0, is left unchanged.
					if ((var_x == "" ? 0 : double.Parse(var_x, cul)) > 0)
					{
						_txtgooname.Text = this.Other.SubString(_txtgooname.Text, 0, (int) (var_x == "" ? 0 : double.Parse(var_x, cul))) + var_value;
					}
					// When the name has no dot, the chosen extension is appended.
					if (CompareEqual(var_x, (-1).ToString(cul)))
					{
						_txtgooname.Text = _txtgooname.Text + var_value;
					}
					// object endregion 5EC0B672
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_cmbextention_selectionchanged");
					return "";
				}
			}
			// subname: _buttsetting_click  EE3A0A5C 
			private string _buttsetting_click()
			{
				try
				{
					// object region EE3A0A5C
					_pansetting.Visible = bool.Parse(((!bool.Parse(_pansetting.Visible.ToString(cul).ToLower(cul))) ? "true" : "false").ToLower(cul));
					_frmgps.Refresh();
					// object endregion EE3A0A5C
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_buttsetting_click");
					return "";
				}
			}
			// subname: _atnq  06E62B3C 
			private string _atnq(string var_x, string var_y)
			{
				string var_atn = "";
				try
				{
					// object region 06E62B3C
					var_atn = System.Math.Atan((var_x == "" ? 0 : double.Parse(var_x, cul)) / (var_y == "" ? 0 : double.Parse(var_y, cul))).ToString(cul);
					// When y is negative, adding π moves the result into the second or third
					// quadrant. For example, x = 1, y = -1 gives -π/4 + π = 3π/4.
					if ((var_y == "" ? 0 : double.Parse(var_y, cul)) < 0)
					{
						var_atn = ((var_atn == "" ? 0 : double.Parse(var_atn, cul)) + (var_pi == "" ? 0 : double.Parse(var_pi, cul))).ToString(cul);
					}
					// When y is positive and x is negative, Atan is negative, and adding 2π wraps
					// it into the fourth quadrant. For example, x = -1, y = 1 gives -π/4 + 2π =
					// 7π/4.
					if ((var_y == "" ? 0 : double.Parse(var_y, cul)) > 0 && (var_x == "" ? 0 : double.Parse(var_x, cul)) < 0)
					{
						var_atn = ((var_atn == "" ? 0 : double.Parse(var_atn, cul)) + (var_pi2 == "" ? 0 : double.Parse(var_pi2, cul))).ToString(cul);
					}
					// object endregion 06E62B3C
					return var_atn;
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_atnq");
					return "";
				}
			}
			// subname: _timer1_tick  94ED3134 
			string[] localVars;
			int err_timer1_tick = 0;
			private string _timer1_tick()
			{
				string ret = "";
				int errCode = 0;
				try 
				{
					bool signalLost = false;
					// A nonzero err_timer1_tick means this call is the re-entry made by the catch
					// block below, not a normal timer tick.
					if (err_timer1_tick > 0)
					{
						// On the retry pass after a failure, restore the partial result saved
						// before the exception so the method can finish from it.
						ret = localVars[0];
						// An error code of 1 means the failure happened while reading or decoding
						// serial input; the retry treats it as a lost signal and runs the
						// disconnect steps instead of reading again.
						if (err_timer1_tick == 1)
						{
							err_timer1_tick = 0;
							signalLost = true;
						}
					}
					if (!signalLost)
					{
						errCode = 1;
						 // object region 94ED3134 try
						if (_serial1.InBufferCount > 0)
						{
							var_n = _serial1.InputString();
							if (_txtgpsraw.Visible.ToString(cul).ToLower(cul) == "true")
							{
								// The raw view starts at the first $GPGGA sentence in the chunk,
								// so any partial sentence before it is not shown.
								ret = var_n.IndexOf("$GPGGA", 0).ToString(cul);
								if (!CompareEqual(ret, (-1).ToString(cul)))
								{
									_txtgpsraw.Text = this.Other.SubString(var_n, (int) (ret == "" ? 0 : double.Parse(ret, cul)), var_n.Length - (int) (ret == "" ? 0 : double.Parse(ret, cul)));
								}
							}
							// The buffer is decoded even when the raw view is hidden; showing the
							// view only changes what is displayed.
							_gps.GPSStream(var_n);
							var_gpscnt = "0";
						}
						else
						{
							var_gpscnt = ((var_gpscnt == "" ? 0 : double.Parse(var_gpscnt, cul)) + 1).ToString(cul);
							// The counter resets to 0 on every tick that finds data, so the signal
							// is lost after 20 ticks in a row with an empty input buffer. At a 500
							// ms interval, for example, that is 10 seconds.
							if (CompareEqual(var_gpscnt, "20"))
							{
								signalLost = true;
							}
						}
						if (!signalLost)
						{
							return "";
						}
					}
					var_gpson = "false";
					// Stops the timer before closing the port so that no further tick tries to
					// read from the closed port.
					_timer1.Enabled = bool.Parse("false".ToLower(cul));
					_serial1.PortOpen = bool.Parse("false".ToLower(cul));
					// Sizes are in pixels for a 240-wide screen and are scaled by var_fg. With
					// var_fg "1" the image covers 240 x 136; with "2" it covers 480 x 272.
					_frmgps.drawImage(_frmgps.graphics, this.Other.GetBitmapFromString("images\\screen.bmp"), 0, 0, (int) (240 * (var_fg == "" ? 0 : double.Parse(var_fg, cul))), (int) (136 * (var_fg == "" ? 0 : double.Parse(var_fg, cul))));
					_frmgps.drawString(_frmgps.graphics, "GPS SIGNAL LOST", 10, (int) (20 * (var_fg == "" ? 0 : double.Parse(var_fg, cul))), (int) (15 * (var_fg == "" ? 0 : double.Parse(var_fg, cul))), 400, 400, Color.Black);
					_buttopengps.Text = "Connect";
					_imgsat.MyBitmap = this.Other.GetBitmapFromString("ant-off.gif");
					_buttantenna.MyBitmap = this.Other.GetBitmapFromString("ant-off.gif");
					// Replaces the decoder with a new instance so no partly parsed sentence from
					// the lost connection carries over. The new instance must be registered under
					// the same name and its decode event re-subscribed, or later GPSDecoded events
					// are not delivered.
					htControls.Remove("_gps");
					_gps = new DecodeGPS.GPS();
					htControls.Add("_gps", _gps);
					if (!CEnhancedObject.htShemotAzamim.Contains(_gps))
						CEnhancedObject.htShemotAzamim.Add(_gps, "_gps");
					_gps.GPSDecoded += CEnhancedObject.MetapelEruim;
					MessageBox.Show("Connection with GPS lost. Check GPS connection and try again. You may need to warm-boot the device.", " Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					// object endregion 94ED3134 try
					return "";
				}
				catch (System.Exception ex)
				{
					// errCode is set to 1 before the serial read, so only failures after that
					// point are retried; anything earlier goes to the error dialog.
					if (errCode > 0)
					{
						lastError = ex;
						err_timer1_tick = errCode;
						localVars = new string[]{ret};
						// Re-enters itself once with errCode stored, so a read or decode failure
						// ends in the same disconnect path as a timeout. The flag is cleared at
						// the top of that call, so this does not recurse again.
						return _timer1_tick();
					}
					else
					{
						ShowError(ex, "_timer1_tick");
						return "";
					}
				}
			}
			// subname: _mnuupdate_click  A05B5570 
			private string _mnuupdate_click()
			{
				try
				{
					// object region A05B5570
					this.Other.Shell(var_browser, "http://downloads.example/shashin/shashin.cab");
					// object endregion A05B5570
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_mnuupdate_click");
					return "";
				}
			}
			// subname: _gps2time  EA8E02B0 
			private string _gps2time(string var_x)
			{
				string ret = "";
				try
				{
					// object region EA8E02B0
					timeFormat = "HH:mm:ss".Replace("M", "m").Replace("S", "s").Replace("T", "t");
					// Takes hhmmss from the start of an NMEA time field and turns it into
					// hh:mm:ss. For example, "123519.00" becomes "12:35:19". The input needs at
					// least 6 characters.
					ret = this.Other.SubString(var_x, 0, 6);
					ret = ret.Insert(2, ":");
					ret = ret.Insert(5, ":");
					// DateTimeParse returns ticks. The value goes through a string and a double
					// before it becomes a DateTime again, so formatting works on the parsed time
					// of day.
					var_x = this.Other.DateTimeParse(ret, timeFormat).ToString(cul);
					if (_chkampm.Checked.ToString(cul).ToLower(cul) == "true")
					{
						// The 12-hour pattern is applied after parsing, so it affects only the
						// output. For example, 13:05:00 is shown as "01:05:00 PM".
						timeFormat = "hh:mm:ss tt".Replace("M", "m").Replace("S", "s").Replace("T", "t");
					}
					return new System.DateTime((long) (var_x == "" ? 0 : double.Parse(var_x, cul))).ToString(timeFormat, cul);
					// object endregion EA8E02B0
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_gps2time");
					return "";
				}
			}
			// subname: _lstfiles_selectionchanged  AC7A70CB 
			private string _lstfiles_selectionchanged(string var_index, string var_value)
			{
				try
				{
					// object region AC7A70CB
					var_curfile = _alfiles[(int) (var_index == "" ? 0 : double.Parse(var_index, cul))].ToString();
					_fileopenshow();
					// object endregion AC7A70CB
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_lstfiles_selectionchanged");
					return "";
				}
			}
			// subname: _exitprogram  72C10F3D 
			private string _exitprogram()
			{
				string var_x = "";
				try
				{
					// object region 72C10F3D
					// Exit program. Save GSP Information and App Data  
					var_x = ((int) MessageBox.Show("Sure to close Shashin?", " Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question)).ToString(cul);
					if (CompareEqual(var_x, ((int)DialogResult.No).ToString(cul)))
					{
						// User said "no" to closing - stop closing
						_frmgps.cancelClose = true;
						return "";
					}
					// Wait cursor  
					Cursor.Current = bool.Parse(((bool.Parse("true".ToLower(cul))) ? "true" : "false").ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default;
					// Save GPS Fil and Setting to Hidden File  
					_savegpsinifile();
					// Save Registry to Backup  
					_registerpath();
					if (cPPC == "true")
					{
						// Turn back light on  
						_hard.BackLightNormal();
						// Release All Globals and Start Garbage Collection  
						_hard.GCCollect();
					}
					// Default Cursor
					Cursor.Current = bool.Parse(((bool.Parse("false".ToLower(cul))) ? "true" : "false").ToLower(cul)) ? Cursors.WaitCursor : Cursors.Default;
					// object endregion 72C10F3D
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_exitprogram");
					return "";
				}
			}
			// subname: _hrs  826D6F74 
			private string _hrs(string var_x)
			{
				try
				{
					// object region 826D6F74
					return ((var_x == "" ? 0 : double.Parse(var_x, cul)) - System.Math.Floor((var_x == "" ? 0 : double.Parse(var_x, cul)) / 24) * 24).ToString(cul);
					// object endregion 826D6F74
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_hrs");
					return "";
				}
			}
			// subname: _azimuth  AE9879A2 
			private string _azimuth(string var_r, string var_d)
			{
				string var_y = "";
				string var_x = "";
				string var_z = "";
				try
				{
					// object region AE9879A2
					// This subroutine computes the azimuth angle from the forward
					//   azimuth function.
					var_y = (0 - System.Math.Cos(var_d == "" ? 0 : double.Parse(var_d, cul)) * System.Math.Sin((var_sl == "" ? 0 : double.Parse(var_sl, cul)) - (var_r == "" ? 0 : double.Parse(var_r, cul)))).ToString(cul);
					// Y = -(COS(D) * Sin(SL-R))
					var_x = (System.Math.Sin(var_d == "" ? 0 : double.Parse(var_d, cul)) * System.Math.Cos(var_gb == "" ? 0 : double.Parse(var_gb, cul)) - System.Math.Cos(var_d == "" ? 0 : double.Parse(var_d, cul)) * System.Math.Cos((var_sl == "" ? 0 : double.Parse(var_sl, cul)) - (var_r == "" ? 0 : double.Parse(var_r, cul))) * System.Math.Sin(var_gb == "" ? 0 : double.Parse(var_gb, cul))).ToString(cul);
					// X = (SIN(D)*COS(B)-COS(D)*COS(S-R)*SIN(B))
					var_z = (System.Math.Sin(var_d == "" ? 0 : double.Parse(var_d, cul)) * System.Math.Sin(var_gb == "" ? 0 : double.Parse(var_gb, cul)) + System.Math.Cos(var_d == "" ? 0 : double.Parse(var_d, cul)) * System.Math.Cos((var_sl == "" ? 0 : double.Parse(var_sl, cul)) - (var_r == "" ? 0 : double.Parse(var_r, cul))) * System.Math.Cos(var_gb == "" ? 0 : double.Parse(var_gb, cul))).ToString(cul);
					// Z = SIN(D)*SIN(B)+COS(D)*COS(S-R)*COS(B)
					// Reduced Z then SQRT
					var_az = _atnq(var_y, var_x);
					// The altitude is atan(z / √(x²+y²)). When x and y are both 0 (the body is at
					// the zenith or the nadir), the denominator is 0 and the result is ±π/2.
					var_ho = System.Math.Atan((var_z == "" ? 0 : double.Parse(var_z, cul)) / System.Math.Sqrt((var_y == "" ? 0 : double.Parse(var_y, cul)) * (var_y == "" ? 0 : double.Parse(var_y, cul)) + (var_x == "" ? 0 : double.Parse(var_x, cul)) * (var_x == "" ? 0 : double.Parse(var_x, cul)))).ToString(cul);
					// object endregion AE9879A2
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_azimuth");
					return "";
				}
			}
			// subname: _txtgpsraw_keypress  C85A6B8D 
			private string _txtgpsraw_keypress(string var_key)
			{
				try
				{
					// object region C85A6B8D
					// Invert text box - open or close
					_txtgpsraw.Visible = bool.Parse(((!bool.Parse(_txtgpsraw.Visible.ToString(cul).ToLower(cul))) ? "true" : "false").ToLower(cul));
					// object endregion C85A6B8D
					return "";
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_txtgpsraw_keypress");
					return "";
				}
			}
			// subname: _pai  123AA745 
			private string _pai(string var_x)
			{
				try
				{
					// object region 123AA745
					// Reduces an angle to the range 0 .. 2*PI
					return ((var_x == "" ? 0 : double.Parse(var_x, cul)) - System.Math.Floor((var_x == "" ? 0 : double.Parse(var_x, cul)) / (var_pi2 == "" ? 0 : double.Parse(var_pi2, cul))) * (var_pi2 == "" ? 0 : double.Parse(var_pi2, cul))).ToString(cul);
					// object endregion 123AA745
				}
				catch (System.Exception ex)
				{
					ShowError(ex, "_pai");
					return "";
				}
			}
		}
}
