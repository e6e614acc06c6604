/*
 * Startup routines and UI handlers for a GPS form application that runs on either a Pocket PC or a
 * desktop, depending on cPPC. _app_start builds the helper objects and calls _changetovga on tall
 * screens, which doubles control geometry and sets var_fg to "2". It draws images scaled by var_fg
 * and restores settings from shashin.ini or from defaults. Other routines read one KML placemark,
 * convert ecliptic to equatorial angles, test the GPS fix and react to clicks. Streams share the
 * single htStreams key "c1", so each reader closes and removes it before another Add. Each routine
 * catches its exceptions, reports them through ShowError and returns "".
 */
using System;
using System.Windows.Forms;


namespace Dbasic{
 public partial class b4p {

  private string _changetovga(){
   string var_r;
   string var_w;
   string var_o;
   string var_y;
   string var_m;
   try{ 
    // var_controls is a shared field holding the names returned by Other.GetControls, so the loop
    // below walks every listed control name.
    var_controls = this.Other.GetControls("");
    var_r = "0";
    // The index lives in a string and is parsed with cul on each pass, running from 0 to the array
    // length minus 1.
    for(; double.Parse(var_r,cul) <= ((System.Array)var_controls).GetLength(0) - 1;var_r = (double.Parse(var_r,cul) + 1).ToString(cul)){
     bool var_e = false;
     var_m=((string[])var_controls)[(int)double.Parse(var_r,cul)];
     var_o = Other.ControlType(var_m ?? "");
     // This inner loop runs at most twice: a known or non-empty type breaks at once, and an empty
     // type is replaced by "0", which is non-empty and breaks on the next pass.
     for(;;){
      if(var_o == "ListBox" || var_o == "NumUpDown" || var_o == "Button" || var_o == "TextBox" || var_o == "Label" || var_o == "ComboBox" || var_o == "Panel" || var_o == "RadioBtn" || var_o == "Table" || var_o == "ImageButton" || var_o == "CheckBox" || var_o == "Image") {
       var_w=((string[])var_controls)[(int)double.Parse(var_r,cul)];
       // Controls are looked up in htControls by "_" plus the lowercased name, so "BtnOk" is found
       // under "_btnok".
       var_y = "_"+(var_w ?? "").ToLower(cul);
       ((Control)htControls[var_y]).Left= ((Control)htControls[var_y]).Left* 2;
       ((Control)htControls[var_y]).Top= ((Control)htControls[var_y]).Top* 2;
       ((Control)htControls[var_y]).Width= ((Control)htControls[var_y]).Width* 2;
       ((Control)htControls[var_y]).Height= ((Control)htControls[var_y]).Height* 2;
       var_e = true;
      }
      if (var_e||var_o != "") {
        break;
      }
      var_o = "0";
     }
    }
    // var_fg becomes the scale factor that _app_start and _mnuabout_click multiply their image
    // coordinates by, so 130 turns into 260.
    var_fg = "2";
    
	return "";
   } catch(Exception ex){
    ShowError(ex,"_changetovga");
    return "";
   }
  }

  private string _gettimezone(){
   try{ 
    // "zzz" gives the local UTC offset, for example "+05:30", which becomes the hours "+05.50"
    // that the callers add.
    timeFormat = "zzz".Replace("M","m").Replace("S","s").Replace("T","t");
    // A negative offset keeps its sign because TrimStart only drops '+', so "-08:00" parses to -8
    // hours and formats as "-08.00".
    var_zt = System.TimeSpan.Parse(System.DateTime.Now.ToString(timeFormat,cul).TrimStart('+'),cul).TotalHours.ToString("+00.00;-00.00",cul);

    // timeFormat is a shared field borrowed above for "zzz" and set back to "HH:mm:ss" here; the
    // Replace calls leave both literals unchanged.
    timeFormat = "HH:mm:ss".Replace("M","m").Replace("S","s").Replace("T","t");
    return var_zt;		

   } catch(Exception ex){
    ShowError(ex,"_gettimezone");
    return "";
   }
  }

  private string _signallost(string var_msg){
   try{ 
    // The double negation reduces to var_gpson being "true", so the signal counts as lost unless
    // _gps.Status is "A" and var_gpson is "true", in any letter case.
    if(!(_gps.Status == "A" && !((!(var_gpson.ToLower(cul) == "true")).ToString(cul).ToLower(cul) == "true"))){
     // The warning box appears only when var_msg equals "1"; the result "true" is returned either
     // way.
     if(CompareEqual(var_msg,"1")){
      MessageBox.Show("GPS data unstable or not available."," GPS Status", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
     }
     return "true";
    }
    // The result is the string "true" or "false", or "" if an exception was caught.
    return "false";

   } catch(Exception ex){
    ShowError(ex,"_signallost");
    return "";
   }
  }

  private string _fileopenshow(){
   string var_x;
   string var_e;
   string var_b;
   string var_n;
   try{ 
    // htStreams.Add throws if "c1" is still registered, so every path below removes that key
    // again.
    htStreams.Add("c1",new CStreamReader(System.IO.Path.Combine(b4pdir,var_curfile),System.Text.Encoding.UTF8));
    var_x = ((System.IO.StreamReader)htStreams[("c1")]).ReadToEnd();
    // The name is searched after the first <Placemark>, but longitude, latitude and altitude are
    // each searched from the start of the whole text.
    var_b = var_x.IndexOf("<Placemark>",0).ToString(cul);
    var_b = var_x.IndexOf("<name>",(int)(double.Parse(var_b,cul) + 1)).ToString(cul);
    var_e = var_x.IndexOf("</name>",(int)(double.Parse(var_b,cul) + 1)).ToString(cul);
    // The offset 6 is the length of "<name>": with "<name>" at 100 and "</name>" at 109, the text
    // starts at 106 and is 3 characters long. The result is HTML-decoded.
    var_n = System.Net.WebUtility.HtmlDecode(Other.SubString(var_x,(int)(double.Parse(var_b,cul) + 6),(int)(double.Parse(var_e,cul) - double.Parse(var_b,cul) - 6)));
    var_b = var_x.IndexOf("<longitude>",0).ToString(cul);
    var_e = var_x.IndexOf("</longitude>",(int)(double.Parse(var_b,cul) + 1)).ToString(cul);
    // 11, 10 and 10 below are the lengths of "<longitude>", "<latitude>" and "<altitude>"; the raw
    // values go into the fields var_ggl, var_ggb and var_ggh.
    var_ggl = Other.SubString(var_x,(int)(double.Parse(var_b,cul) + 11),(int)(double.Parse(var_e,cul) - double.Parse(var_b,cul) - 11));
    var_b = var_x.IndexOf("<latitude>",0).ToString(cul);
    var_e = var_x.IndexOf("</latitude>",(int)(double.Parse(var_b,cul) + 1)).ToString(cul);
    var_ggb = Other.SubString(var_x,(int)(double.Parse(var_b,cul) + 10),(int)(double.Parse(var_e,cul) - double.Parse(var_b,cul) - 10));
    var_b = var_x.IndexOf("<altitude>",0).ToString(cul);
    var_e = var_x.IndexOf("</altitude>",(int)(double.Parse(var_b,cul) + 1)).ToString(cul);
    var_ggh = Other.SubString(var_x,(int)(double.Parse(var_b,cul) + 10),(int)(double.Parse(var_e,cul) - double.Parse(var_b,cul) - 10));

    // Latitude and longitude are rounded to 8 decimal places, and an empty value is shown as 0.
    var_x = "Caption: " + var_n + "\r\nLatitude: " + Math.Round(var_ggb == "" ? 0 : double.Parse(var_ggb,cul), 8).ToString(cul) + '°' + "\r\nLongitude: " + Math.Round(var_ggl == "" ? 0 : double.Parse(var_ggl,cul), 8).ToString(cul) + '°' + "\r\n";
    var_x = var_x + "Altitude: " + var_ggh + " m";

    _labfile.Text = ""+var_x;

    // Closing and removing "c1" here frees the key for the next reader.
    if(htStreams.Contains("c1")){((IStream)htStreams[("c1")]).Close(); htStreams.Remove("c1"); System.GC.Collect();}

	return "";
   } catch(Exception ex){
    // The catch path also releases "c1", so a failed parse does not block later opens.
    if(htStreams.Contains("c1")){((IStream)htStreams[("c1")]).Close(); htStreams.Remove("c1");}
    ShowError(ex,"_fileopenshow");
    return "";
   }
  }

  private string _ecliptic2equator(string var_elg,string var_ebg){
   string var_x;
   string var_y;
   string var_z;
   try{ 
    // var_x, var_y and var_z are the unit-vector components after rotation by the angle var_ep.
    // All angles are taken in radians, and an empty string counts as 0.
    var_x = (Math.Cos(var_ebg == "" ? 0 : double.Parse(var_ebg,cul)) * Math.Cos(var_elg == "" ? 0 : double.Parse(var_elg,cul))).ToString(cul);
    var_y = (Math.Cos(var_ebg == "" ? 0 : double.Parse(var_ebg,cul)) * Math.Sin(var_elg == "" ? 0 : double.Parse(var_elg,cul)) * Math.Cos(var_ep == "" ? 0 : double.Parse(var_ep,cul)) - Math.Sin(var_ebg == "" ? 0 : double.Parse(var_ebg,cul)) * Math.Sin(var_ep == "" ? 0 : double.Parse(var_ep,cul))).ToString(cul);
    var_z = (Math.Cos(var_ebg == "" ? 0 : double.Parse(var_ebg,cul)) * Math.Sin(var_elg == "" ? 0 : double.Parse(var_elg,cul)) * Math.Sin(var_ep == "" ? 0 : double.Parse(var_ep,cul)) + Math.Sin(var_ebg == "" ? 0 : double.Parse(var_ebg,cul)) * Math.Cos(var_ep == "" ? 0 : double.Parse(var_ep,cul))).ToString(cul);
    // Right ascension goes into the field var_raz through _atnq, which is given y before x.
    var_raz = _atnq(var_y,var_x);
    // Declination is atan(z / sqrt(x² + y²)), in radians, stored in the field var_dez; the method
    // returns "" and its results are read from the fields.
    var_dez = Math.Atan(double.Parse(var_z,cul) / Math.Sqrt(double.Parse(var_x,cul) * double.Parse(var_x,cul) + double.Parse(var_y,cul) * double.Parse(var_y,cul))).ToString(cul);

	return "";
   } catch(Exception ex){
    ShowError(ex,"_ecliptic2equator");
    return "";
   }
  }

  private string _app_start(){
   string var_k;
   string var_e;
   string var_m;
   string var_8;
   string var_g;
   string var_h;
   string var_q;
   string var_i;
   string var_s;
   string var_b;
   string var_z;
   try{ 
    // Each helper object follows this pattern: drop any old htControls entry, create the object,
    // add it by name, and map the object back to its name in CEnhancedObject.htShemotAzamim. The
    // Contains check avoids a duplicate key there.
    htControls.Remove("_reg");
    _reg = new Registry.Registry();
    htControls.Add("_reg",_reg);
    if(!CEnhancedObject.htShemotAzamim.Contains(_reg)) CEnhancedObject.htShemotAzamim.Add(_reg,"_reg");

    htControls.Remove("_input");
    _input = new ControlsExDevice.InputBox();
    htControls.Add("_input",_input);
    if(!CEnhancedObject.htShemotAzamim.Contains(_input)) CEnhancedObject.htShemotAzamim.Add(_input,"_input");

    // The root key is set before _registration is called.
    _reg.RootKey(0x80000001u);
    _registration();
    htControls.Remove("_bit");
    _bit = new Bitwise.Bitwise();
    htControls.Add("_bit",_bit);
    if(!CEnhancedObject.htShemotAzamim.Contains(_bit)) CEnhancedObject.htShemotAzamim.Add(_bit,"_bit");

    // The wait cursor stays up through startup and is reset near the end of the try block.
    Cursor.Current = bool.Parse(("true"))?(System.Windows.Forms.Cursors.WaitCursor):(Cursors.Default);

    htControls.Remove("_hard");
    _hard = new System.Hardware();
    htControls.Add("_hard",_hard);
    if(!CEnhancedObject.htShemotAzamim.Contains(_hard)) CEnhancedObject.htShemotAzamim.Add(_hard,"_hard");

    // The Pocket PC branch adds a notify icon and uses the device browser path, while the desktop
    // branch disables the backlight menu and uses the desktop path. var_browser is later read by
    // _mnuhelp_click.
    if(cPPC == "true"){
     _hard.GCCollect();
     htControls.Remove("_ni");
     _ni = new NotifyIconNS.NotifyIcon();
     htControls.Add("_ni",_ni);
     if(!CEnhancedObject.htShemotAzamim.Contains(_ni)) CEnhancedObject.htShemotAzamim.Add(_ni,"_ni");
     // Clicks on the icon go to the shared dispatcher CEnhancedObject.MetapelEruim, which also
     // receives GPSDecoded below.
     _ni.Click += new EventHandler(CEnhancedObject.MetapelEruim);

     _ni.Add();
     var_browser = "\\windows\\iexplore.exe";
    } else {
     _mnubacklight.Enabled = bool.Parse(("false"));
     var_browser = "c:\\program files\\internet explorer\\iexplore.exe";
    }

    // Controls are doubled only when the screen is taller than 452 pixels: a height of 640 gives
    // 588 > 400, while 320 gives 268.
    if(Screen.PrimaryScreen.Bounds.Height - 52 > 400){
     _changetovga();
    }

    // Every coordinate is multiplied by var_fg, so these drawings must follow the _changetovga
    // call; an empty var_fg turns every coordinate into 0.
    _frmsavegoogle.drawImage(_frmsavegoogle.graphics,Other.GetBitmapFromString("images\\shutter.jpg"),(int)(0 - 40 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(130 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(120 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(250 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))));
    _frmgps.drawImage(_frmgps.graphics,Other.GetBitmapFromString("images\\banner.gif"),0,(int)(137 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(240 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(247 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))));
    _frmgps.drawImage(_frmgps.graphics,Other.GetBitmapFromString("images\\screen.bmp"),0,0,(int)(240 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(136 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))));
    _frmgps.Refresh();

    htControls.Remove("_converter");
    _converter = new DecodeGPS.Converter();
    htControls.Add("_converter",_converter);
    if(!CEnhancedObject.htShemotAzamim.Contains(_converter)) CEnhancedObject.htShemotAzamim.Add(_converter,"_converter");

    htControls.Remove("_serial1");
    _serial1 = new Serial.Serial();
    htControls.Add("_serial1",_serial1);
    if(!CEnhancedObject.htShemotAzamim.Contains(_serial1)) CEnhancedObject.htShemotAzamim.Add(_serial1,"_serial1");

    htControls.Remove("_gps");
    _gps = new DecodeGPS.GPS();
    htControls.Add("_gps",_gps);
    if(!CEnhancedObject.htShemotAzamim.Contains(_gps)) CEnhancedObject.htShemotAzamim.Add(_gps,"_gps");
    _gps.GPSDecoded += new EventHandler(CEnhancedObject.MetapelEruim);

    // The antenna image starts in its off state.
    _imgsat.MyBitmap = Other.GetBitmapFromString("ant-off.gif");
    if(System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"shashin.ini")).ToString(cul).ToLower(cul) == "true"){
     // shashin.ini is read in a fixed line order: port index, rate index, author, server, three
     // check flags, document name, one line discarded into var_dummy, profile index, image count,
     // extension index, latitude, longitude and DST flag.
     htStreams.Add("c1",new CStreamReader(System.IO.Path.Combine(b4pdir,"shashin.ini"),System.Text.Encoding.UTF8));
     _cmbgpsport.SelectedIndex = (int)(double.Parse(((System.IO.StreamReader)htStreams[("c1")]).ReadLine(),cul));
     _cmbgpsrate.SelectedIndex = (int)(double.Parse(((System.IO.StreamReader)htStreams[("c1")]).ReadLine(),cul));
     // A missing line becomes "@eof@" for text fields, but bool.Parse and double.Parse throw on a
     // missing line, which sends control to the catch and skips the rest of startup.
     _txtauthor.Text = ((var_g=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_g);
     _txtserver.Text = ((var_h=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_h);
     _chkampm.Checked = bool.Parse(((var_k=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_k).ToLower(cul));
     _chkaddnamedate.Checked = bool.Parse(((var_q=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_q).ToLower(cul));
     _chktokyo.Checked = bool.Parse(((var_e=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_e).ToLower(cul));
     _txtdocument.Text = ((var_s=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_s);
     // Document names shorter than 3 characters are replaced by "MyCamera".
     if(_txtdocument.Text.Length < 3){
      _txtdocument.Text = "MyCamera";
     }
     var_dummy = ((var_m=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_m);
     _cmbpfile.SelectedIndex = (int)(double.Parse(((System.IO.StreamReader)htStreams[("c1")]).ReadLine(),cul));
     var_imgcnt = ((var_8=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_8);
     _cmbextention.SelectedIndex = (int)(double.Parse(((System.IO.StreamReader)htStreams[("c1")]).ReadLine(),cul));
     var_geo_lat = ((var_i=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_i);
     var_geo_lon = ((var_b=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_b);
     _chkdst.Checked = bool.Parse(((var_z=((System.IO.StreamReader)htStreams[("c1")]).ReadLine())==null?"@eof@":var_z).ToLower(cul));
     if(htStreams.Contains("c1")){((IStream)htStreams[("c1")]).Close(); htStreams.Remove("c1"); System.GC.Collect();}

    } else {
     // These defaults apply only when no settings file exists.
     _cmbgpsport.SelectedIndex = 6;
     _cmbgpsrate.SelectedIndex = 0;
     _cmbpfile.SelectedIndex = 2;
     _cmbextention.SelectedIndex = 0;
     var_imgcnt = "1";
    }
    if(_txtauthor.Text == ""){
     _txtauthor.Text = _getownername();
    }
    var_zt = _gettimezone();
    // var_sv holds the DST state as "1" or "0".
    if(_chkdst.Checked.ToString(cul).ToLower(cul) == "true"){
     var_sv = "1";
    }else{
     var_sv = "0";
    }
    _labtz.Text = "Info: Your time zone is GMT " + var_zt + "H";
    // CreateDirectory does nothing when the folder already exists, so this is repeated on every
    // start.
    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(b4pdir,"documents"));
    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(b4pdir,"documents\\quicksave"));
    _imgsat.Text = "\r\n\r\n\r\nQuick Mark";
    _frmgps.show();
    htControls.Remove("_systime");
    _systime = new SysTime.SysTime();
    htControls.Add("_systime",_systime);
    if(!CEnhancedObject.htShemotAzamim.Contains(_systime)) CEnhancedObject.htShemotAzamim.Add(_systime,"_systime");

    // On a first run with no settings file, the settings panel opens so the user can fill it in.
    if(System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"shashin.ini")).ToString(cul).ToLower(cul) == "false"){
     _pansetting.Visible = bool.Parse(("true"));
    }
    _cmbgoocom.SelectedIndex = 0;
    Cursor.Current = bool.Parse(("false"))?(System.Windows.Forms.Cursors.WaitCursor):(Cursors.Default);

	return "";
   } catch(Exception ex){
    // Releasing "c1" here covers a settings file that failed partway through.
    if(htStreams.Contains("c1")){((IStream)htStreams[("c1")]).Close(); htStreams.Remove("c1");}
    ShowError(ex,"_app_start");
    return "";
   }
  }

  private string _txttitle_gotfocus(){
   try{ 
    _txttitle.Text = ""+_txtgooname.Text;
    _chkset.Checked = bool.Parse(("false"));

	return "";
   } catch(Exception ex){
    ShowError(ex,"_txttitle_gotfocus");
    return "";
   }
  }

  private string _buttcaptionclear_click(){
   try{ 
    _txttitle.Text = "";

	return "";
   } catch(Exception ex){
    ShowError(ex,"_buttcaptionclear_click");
    return "";
   }
  }

  private string _buttfiledelete_click(){
   string var_e;
   try{ 
    // With no file selected the method returns, but the file deleted below is var_curfile, not the
    // list entry itself.
    if(_lstfiles.SelectedIndex < 0){
     return "";
    }
    var_e = ((int)MessageBox.Show("Delete " + System.IO.Path.GetFileName(var_curfile) + "?"," File Manager",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)).ToString(cul);
    // The dialog result is compared as an integer string, and only No cancels.
    if(CompareEqual(var_e,((int)DialogResult.No).ToString(cul))){
     return "";
    }
    System.IO.File.Delete(System.IO.Path.Combine(b4pdir,var_curfile));
    // The file list is reloaded for the selected folder index, passed as a string.
    _getkmlfiles(""+_lstdirs.SelectedIndex);

	return "";
   } catch(Exception ex){
    ShowError(ex,"_buttfiledelete_click");
    return "";
   }
  }

  private string _mnuraw_click(){
   try{ 
    _txtgpsraw.Text = "";
    // The raw text is cleared and its visibility flipped, so each click alternates between showing
    // and hiding it.
    _txtgpsraw.Visible = _txtgpsraw.Visible.ToString(cul).ToLower(cul)==("true") == false;

	return "";
   } catch(Exception ex){
    ShowError(ex,"_mnuraw_click");
    return "";
   }
  }

  private string _buttviewge_click(){
   try{ 
    if(_lstfiles.SelectedIndex < 0){
     return "";
    }
    if(cPPC == "true"){
     // _alfiles is indexed by the list selection, which assumes it stays in the same order as
     // _lstfiles.
     Other.Shell("\\ipaq file store\\GoogleMaps\\GoogleMaps.exe",_alfiles[_lstfiles.SelectedIndex].ToString());
    } else {
     // The desktop path wraps the file in quotes so that paths with spaces reach the viewer as one
     // argument.
     Other.Shell("c:\\program files\\google\\google earth\\googleearth.exe",'"'+_alfiles[_lstfiles.SelectedIndex].ToString()+'"');
    }

	return "";
   } catch(Exception ex){
    ShowError(ex,"_buttviewge_click");
    return "";
   }
  }

  private string _mnuhelp_click(){
   try{ 
    // var_browser is set only in _app_start, so this depends on startup having run.
    Other.Shell(var_browser,b4pdir+"\\shashin.htm");

	return "";
   } catch(Exception ex){
    ShowError(ex,"_mnuhelp_click");
    return "";
   }
  }

  private string _mnuabout_click(){
   string var_q;
   try{ 
    if(cPPC == "true"){
     var_q = "Shashin for the Pocket PC\r\n";
    } else {
     var_q = "Shashin for Windows\r\n";
    }
    var_q = var_q + "Ver 1.08 (provided as-is)\r\n" + "DO NOT USE THIS SOFTWARE IN MOVING VEHICLES ON LAND ON SEA OR IN AIR. NO LIABILITY WHATSOEVER ASSUMED.\r\n\r\n" + "Alex Sample, OKN\r\n" + "Chris Example, AUS\r\n" + "www.geophoto.example/pocket/\r\n" + "info@geophoto.example\r\n\r\n" + "Basic4PPC Ver " + "6.30\r\n" + ".NET Ver " + _hard.NetVersion + "\r\n" + "SysTime.dll by Pat Sample\r\n";
    // The icon rectangle scales with var_fg, so it starts at 20 on a normal screen and 40 after
    // _changetovga.
    _frmabout.drawImage(_frmabout.graphics,Other.GetBitmapFromString("cam.gif"),(int)(20 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(20 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(52 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))),(int)(52 * (var_fg == "" ? 0 : double.Parse(var_fg,cul))));
    _lababout.Text = ""+var_q;
    _frmabout.show();

	return "";
   } catch(Exception ex){
    ShowError(ex,"_mnuabout_click");
    return "";
   }
  }

  private string _butthelp_click(){
   try{ 
    _frmhelp.show();

	return "";
   } catch(Exception ex){
    ShowError(ex,"_butthelp_click");
    return "";
   }
  }

  private string _frmgps_close(){
   try{ 
    // An empty document name cancels the close and warns the user.
    if(_txtdocument.Text == ""){
     MessageBox.Show("Please specify a document name."," Confirmation",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
     _frmgps.cancelClose = true;
     return "";
    }
    // When the raw text or settings panel is visible, the first close only hides them and cancels;
    // _exitprogram runs only when neither is shown.
    if(_txtgpsraw.Visible.ToString(cul).ToLower(cul) == "true" || _pansetting.Visible.ToString(cul).ToLower(cul) == "true"){
     _txtgpsraw.Visible = bool.Parse(("false"));
     _pansetting.Visible = bool.Parse(("false"));
     _frmgps.cancelClose = true;
    } else {
     _exitprogram();
    }

	return "";
   } catch(Exception ex){
    ShowError(ex,"_frmgps_close");
    return "";
   }
  }

  private string _buttphotoup_click(){
   try{ 
    // An empty counter counts as 0, so it becomes "1", and the file name is then rebuilt from the
    // new count.
    var_imgcnt = ((var_imgcnt == "" ? 0 : double.Parse(var_imgcnt,cul))+1).ToString(cul);
    _setfilename();

	return "";
   } catch(Exception ex){
    ShowError(ex,"_buttphotoup_click");
    return "";
   }
  }

  private string _timercomp_tick(){
   try{ 
    // Each tick of the compass timer redraws the compass.
    _drawcompass();

	return "";
   } catch(Exception ex){
    ShowError(ex,"_timercomp_tick");
    return "";
   }
  }

 }
}
