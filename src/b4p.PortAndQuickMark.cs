/*
 * Event handlers and helpers of the b4p form for the GPS serial port, quick-mark KML files, file
 * lists, dates and device settings. Most methods return an empty string and pass any exception to
 * ShowError. Three methods (_buttopengps_click, _setfilename, _cmbgpsport_selectionchanged)
 * instead store an err_ flag and call themselves once; the re-entry sees the flag, clears it and
 * returns, and only the port button shows a message. The port and rate combos set _serial1, which
 * _buttopengps_click opens or closes, and _scangps reads registry driver entries to pick a port.
 * _juliandate leaves its results in shared var_ fields rather than returning them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
namespace Dbasic {
public partial class b4p {
	string _imgsat_click()
	{
	string var_maxkey="";
	string var_nextkey="";
	string var_kmlfile="";
	try{
	 // A lost signal stops here, before any file is listed or written.
	 if (_signallost("1").ToLower(cul)=="true") { return ""; }
	// The next mark number is one more than the highest. The bare numbers are sorted as numbers,
	// so the highest is last: 1.kml to 10.kml give 11.kml.
	_alquick.Clear();
	// The pattern is "*", so every file in the folder is collected, not only .kml ones.
	Other.FileSearch("_alquick",((b4pdir+"\\documents\\quicksave"))+"","*").ToString(cul);
	var_maxkey="0";
	for ( double var_m=(_alquick.Count-1d), var_maxkey__arrow_index=double.Parse(var_maxkey,cul);var_maxkey__arrow_index<=var_m ;var_maxkey__arrow_index=var_maxkey__arrow_index+1){var_maxkey=var_maxkey__arrow_index.ToString(cul);
	// Each entry becomes a bare name: the path is dropped and every ".kml" is removed, so a full
	// path ending in 7.kml becomes "7".
	_alquick[(int)(ParseDouble(var_maxkey))]=Path.GetFileName(_alquick[(int)(ParseDouble(var_maxkey))].ToString().Replace(".kml",""));
	}
	_alquick.Sort(Other.GetComparar(2));
	// An empty folder gets a "0" entry, so the first mark is numbered 1.
	if (_alquick.Count.ToString(cul)=="0"){ _alquick.Add("0");};
	// If the last name is not a number, double.Parse throws and the catch reports it, so no file
	// is created.
	var_nextkey=(double.Parse(_alquick[(int)(_alquick.Count-1d)].ToString(),cul)+1d).ToString(cul);
	var_kmlfile=(((b4pdir+"\\documents\\quicksave")))+"\\"+(var_nextkey)+(".kml");
	// The add-name/date box is checked before _createkml runs, so the new mark always gets that
	// option.
	_chkaddnamedate.Checked=bool.Parse("true".ToLower(cul));
	// The image name shares the mark's number, so mark 11 points at 11.jpg, with placeholder text
	// as the description.
	_createkml(var_kmlfile,_txtserver.Text,("Quick Mark ")+var_nextkey+(".kml"),"PLEASE REPLACE THIS SENTENCE WITH YOUR IMAGE FILE DESCRIPTION.",var_nextkey+(".jpg"));
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_imgsat_click");
		return "";
	}
	}

	string _getownername()
	{
	string var_t="";
	string var_x="";
	try{
	 if (cPPC=="false")  { return ""; }
	// The root key must be set before GetValue, because the subkey path is relative to it.
	_reg.RootKey(0x80000001);
	var_zti=_reg.GetValue("ControlPanel\\Owner\\",("Owner"));
	var_t="0";
	// The loop steps two bytes at a time and keeps the first byte of each pair, stopping at a zero
	// byte: bytes 41 00 42 00 00 00 give "AB".
	for ( double var_m=(((System.Array)(var_zti)).GetLength(0)-1d), var_t__arrow_index=double.Parse(var_t,cul);var_t__arrow_index<=var_m ;var_t__arrow_index=var_t__arrow_index+2d){var_t=var_t__arrow_index.ToString(cul);
	if (CompareEqual(((byte[])(var_zti))[(int)(ParseDouble(var_t))].ToString(cul),("0"))) {  break;}
	var_x+=((char)((byte[])(var_zti))[(int)(ParseDouble(var_t))]).ToString(cul);
	}
	return (var_x);
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_getownername");
		return "";
	}
	}

	string _cmbgpsrate_selectionchanged(string var_index,string var_value)
	{
	try{
	// The selected text is used as the rate, so "4800" sets a bit rate of 4800.
	_serial1.BitRate=(int)(ParseDouble(var_value));
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_cmbgpsrate_selectionchanged");
		return "";
	}
	}

	string _juliandate()
	{
	string var_tt="";
	string var_i="";
	string var_d="";
	try{
	// Local clock time in decimal hours, shifted back by var_zt plus var_sv; the minutes and
	// seconds add fractions, so 14:30:00 with a shift of 2 gives 12.5.
	double var_ut=(System.DateTime.Now).Hour-(ParseDouble(var_zt)+ParseDouble(var_sv))+(System.DateTime.Now).Minute/60d+(System.DateTime.Now).Second/3600d;
	// Multiplying by 15 turns hours into degrees, so 12.5 hours becomes 187.5.
	var_tt=(var_ut*15d).ToString(cul);
	// Ticks divided by 864000000000 gives days, since a day has that many 100-nanosecond ticks;
	// the same hour shift is subtracted as a fraction of a day.
	var_jd=((System.DateTime.Now).Ticks/864000000000d+1721425.5d-(ParseDouble(var_zt)+ParseDouble(var_sv))/24d).ToString(cul);
	// var_t and var_i count time in units of 36525 days from the same reference; var_i is based on
	// var_d rather than the exact time.
	var_t=((ParseDouble(var_jd)-2451545d+0.00074074d)/36525d).ToString(cul);
	// Rounds the day count down to the nearest value ending in .5.
	var_d=((System.Math.Floor(((ParseDouble(var_jd)-0.5d))))+0.5d).ToString(cul);
	var_i=((ParseDouble(var_d)-2451545d)/36525d).ToString(cul);
	// A cubic polynomial in var_t, divided by var_rad, is stored in var_ep.
	var_ep=((23.4392911d-0.0130041d*ParseDouble(var_t)-0.000000163888d*ParseDouble(var_t)*ParseDouble(var_t)+0.000000503611d*ParseDouble(var_t)*ParseDouble(var_t)*ParseDouble(var_t))/ParseDouble(var_rad)).ToString(cul);
	var_sl=(100.46061837d+36000.770053608d*ParseDouble(var_i)+0.000387933d*ParseDouble(var_i)*ParseDouble(var_i)-ParseDouble(var_i)*ParseDouble(var_i)*ParseDouble(var_i)/38710000d).ToString(cul);
	// The time-of-day angle is added to the var_i polynomial, and _ang then post-processes the
	// sum.
	var_sl=_ang(((ParseDouble(var_sl)+ParseDouble(var_tt)*1.00273790935d)).ToString(cul));
	// The result is divided by var_rad and shifted by var_gl, and _pai then post-processes it; the
	// final value lives only in var_sl.
	var_sl=_pai(((ParseDouble(var_sl)/ParseDouble(var_rad)+ParseDouble(var_gl))).ToString(cul));
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_juliandate");
		return "";
	}
	}

	string _mnuminimize_click()
	{
	try{
	_hard.ShowTodayScreen();
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_mnuminimize_click");
		return "";
	}
	}

	string _buttopengps_click()
	{
	int __error=0;
	try{
	// Runs only on the re-entry made by the catch after a failed toggle: it clears the flag, shows
	// the port error once and returns without touching the port again.
	if (err_buttopengps_click>0) { if (err_buttopengps_click==1) { err_buttopengps_click=0;
	 System.Windows.Forms.MessageBox.Show("The selected port is in use or otherwise not available.", " GPS Port", MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1).ToString(cul); 
	return "";}  }
	__error=1;
	// Flips the port state; if opening fails, the exception goes to the catch, which retries
	// through the branch above.
	_serial1.PortOpen=bool.Parse((!(_serial1.PortOpen.ToString(cul).ToLower(cul)=="true")).ToString(cul).ToLower(cul));
	_frmgps.drawImage(_frmgps.graphics,Other.GetBitmapFromString("images\\screen.bmp"),0,0,(int)(240d*ParseDouble(var_fg)),(int)(136d*ParseDouble(var_fg)));
	// Branches on the state after the toggle, not on the state before it.
	if (_serial1.PortOpen.ToString(cul).ToLower(cul)=="false")  { 
	_timer1.Enabled=bool.Parse("false".ToLower(cul));
	_frmgps.drawString(_frmgps.graphics,"GPS OFF",10d,(int)(20d*ParseDouble(var_fg)),(int)(15d*ParseDouble(var_fg)),400,400,Color.Black);
	_buttopengps.Text="Connect";
	_imgsat.MyBitmap=Other.GetBitmapFromString("ant-off.gif");
	_buttantenna.MyBitmap=Other.GetBitmapFromString("ant-off.gif");
	// After closing, the GPS decoder is replaced with a new instance; it must be re-registered in
	// htControls and the name table, and its GPSDecoded event re-wired, or decoded data would not
	// reach the handlers.
	htControls.Remove("_gps");
	_gps=new DecodeGPS.GPS();
	htControls.Add("_gps",_gps);
	if (!CEnhancedObject.htShemotAzamim.Contains(_gps)) CEnhancedObject.htShemotAzamim.Add(_gps,"_gps");
	_gps.GPSDecoded+=new EventHandler(CEnhancedObject.MetapelEruim);
	var_gpson="false";
	} else {
	_buttopengps.Text="GPS ON";
	_frmgps.drawString(_frmgps.graphics,"Acquiring data...",10d,(int)(20d*ParseDouble(var_fg)),(int)(15d*ParseDouble(var_fg)),400,400,Color.Black);
	_timer1.Enabled=bool.Parse("true".ToLower(cul));
	var_gpson="true";
	};
	// The rate, port and scan controls are locked while the port is open, so its settings can't
	// change under an open connection.
	_cmbgpsrate.Enabled=!_serial1.PortOpen;
	_cmbgpsport.Enabled=!_serial1.PortOpen;
	_buttsearchgpsport.Enabled=!_serial1.PortOpen;
	return "";
	}
	catch(System.Exception __ex)
	{
		if (__error>0) { lastError=__ex; err_buttopengps_click=__error; localVars=new string[(0)];  return _buttopengps_click();}
		ShowError(__ex, "_buttopengps_click");
		return "";
	}
	}

	string _mnugc_click()
	{
	try{
	_hard.GCCollect();
	 System.Windows.Forms.MessageBox.Show("All unused resources released.", " Garbage Collection", MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1).ToString(cul); 
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_mnugc_click");
		return "";
	}
	}

	string _getplacefiles(string var_p)
	{
	string var_t="";
	try{
	// A new list is registered under "_allfiles" in place of any earlier one, because FileSearch
	// fills the list it finds by that name.
	System.Collections.ArrayList var_allfiles=new System.Collections.ArrayList();
	var v_key="_"+("allFiles".ToLower(cul));
	htControls.Remove(v_key);
	htControls.Add(v_key,var_allfiles);
	// var_p is used both as the folder and as the extension, so "kml" lists b4pdir\kml\*.kml.
	Other.FileSearch("_allfiles",((b4pdir+"\\"+var_p+"\\"))+"","*."+var_p).ToString(cul);
	_lstfiles.Items.Clear();
	if ((((System.Collections.ArrayList)htControls["_allfiles"]).Count).ToString(cul)=="0")  { 
	// The list shows "no files" in place of an empty list; otherwise it shows names only, without
	// paths.
	_lstfiles.Items.Add("no files"); } else {
	var_t="0";
	for ( double var_m=(((System.Collections.ArrayList)htControls["_allfiles"]).Count-1d), var_t__arrow_index=double.Parse(var_t,cul);var_t__arrow_index<=var_m ;var_t__arrow_index=var_t__arrow_index+1){var_t=var_t__arrow_index.ToString(cul);
	_lstfiles.Items.Add(Path.GetFileName(((System.Collections.ArrayList)htControls["_allfiles"])[(int)(ParseDouble(var_t))].ToString()));
	}
	};

	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_getplacefiles");
		return "";
	}
	}

	string _registration()
	{
	try{
	// If the stored Owner value equals var_honyaku, the register menu is disabled; any other
	// value, or none, starts _timerreg instead.
	if (CompareEqual(Other.GetStringFromObject(_reg.GetValue(var_regkey,("Owner"))),var_honyaku))   {
	_mnuregister.Enabled=bool.Parse("false".ToLower(cul));
	} else {
	_timerreg.Enabled=bool.Parse("true".ToLower(cul));
	};
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_registration");
		return "";
	}
	}

	string _mnucompass_click()
	{
	try{
	 if (_signallost("1").ToLower(cul)=="true") { return ""; }
	// The timer is enabled and ticked once by hand, so the compass has data before the form is
	// shown.
	_timercomp.Enabled=bool.Parse("true".ToLower(cul));
	_timercomp_tick();
	_frmcompass.show();
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_mnucompass_click");
		return "";
	}
	}

	string _txtinfo_keypress(string var_key)
	{
	try{
	((EnhancedControls.CEnhancedTextBox)(htControls["_txtinfo"])).handled=true;
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_txtinfo_keypress");
		return "";
	}
	}

	string _setfilename()
	{
	string var_value="";
	int __error=0;
	try{
	// On re-entry after an error, the flag is cleared and the method returns without touching the
	// fields.
	if (err_setfilename>0) { var_value=localVars[0]; if (err_setfilename==1) { err_setfilename=0; return "";}  }
	__error=1;
	// The format "d4" starts with 'd', so the integer branch runs and pads the counter to four
	// digits: prefix "IMG", count 7 and ".jpg" give "IMG0007.jpg".
	_txtgooname.Text=(_cmbpfile.Items[_cmbpfile.SelectedIndex].ToString())+((((var_value="D4".ToLower(cul)))[0]!='d'?(ParseDouble(var_imgcnt)).ToString(var_value,cul):((int)ParseDouble(var_imgcnt)).ToString(var_value,cul)))+(_cmbextention.Items[_cmbextention.SelectedIndex].ToString());
	_txtgooname.Focus();
	_txttitle.Text="";
	// Puts the caret after the generated name so typing continues at its end.
	_txtgooname.SelectionStart=_txtgooname.Text.Length;
	 return ""; 
	}
	catch(System.Exception __ex)
	{
		if (__error>0) { lastError=__ex; err_setfilename=__error; localVars=new string[]{var_value};  return _setfilename();}
		ShowError(__ex, "_setfilename");
		return "";
	}
	}

	string _buttsearchgpsport_click()
	{
	string var_totalfound="";
	try{
	if (cPPC=="true")  { 
	// Shows the PnpId that _scangps left in var_pnpid.
	var_totalfound=_scangps();
	if (ParseDouble(var_totalfound)>0d)  { 
	 System.Windows.Forms.MessageBox.Show(var_pnpid, " GPS Scan Result", MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1).ToString(cul); 
// Scans a second time for the port digit; minus one gives the combo index, so port "4" selects
// index 3, matching the +1 in _cmbgpsport_selectionchanged.
_cmbgpsport.SelectedIndex=(int)(double.Parse(_scangps(),cul)-1d);
	} else {
	 System.Windows.Forms.MessageBox.Show("No GPS receiver detected.", " GPS Scan Result", MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1).ToString(cul); 
	};
	} else {
	 System.Windows.Forms.MessageBox.Show("Port scanning not supported on the desktop.", " GPS Scan Result", MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1).ToString(cul); 
	};

	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_buttsearchgpsport_click");
		return "";
	}
	}

	string _cmbgpsport_selectionchanged(string var_index,string var_value)
	{
	int __error=0;
	try{
	if (err_cmbgpsport_selectionchanged>0) { if (err_cmbgpsport_selectionchanged==1) { err_cmbgpsport_selectionchanged=0; return "";}  }
	__error=1;
	// The port number is the index plus one, so index 0 selects port 1.
	_serial1.CommPort=(int)((ParseDouble(var_index)+1d));
	return "";
	}
	catch(System.Exception __ex)
	{
		// The retry clears the flag on re-entry and returns silently, so a rejected port number
		// leaves CommPort unchanged.
		if (__error>0) { lastError=__ex; err_cmbgpsport_selectionchanged=__error; localVars=new string[0];  return _cmbgpsport_selectionchanged(var_index,var_value);}
		ShowError(__ex, "_cmbgpsport_selectionchanged");
		return "";
	}
	}

	string _scangps()
	{
	string var_t="";
	string var_z="";
	string var_nametosee="";
	string var_a="";
	try{
	_reg.RootKey(0x80000002);
	var_subkeys=_reg.GetSubKeyNames("Drivers\\Active");
	var_t="0";
	// Walks each active driver subkey, looks for a "Name" value starting with "COM" and returns
	// the first whose PnpId contains "GPS" in any case.
	for ( double var_m=(((System.Array)(var_subkeys)).GetLength(0)-1d), var_t__arrow_index=double.Parse(var_t,cul);var_t__arrow_index<=var_m ;var_t__arrow_index=var_t__arrow_index+1){var_t=var_t__arrow_index.ToString(cul);
	var_values=_reg.GetValueNames("Drivers\\Active\\"+((((string[])(var_subkeys))[(int)(ParseDouble(var_t))]))+"");
	var_z="0";
	for ( double var_m2=(((System.Array)(var_values)).GetLength(0)-1d), var_z__arrow_index=double.Parse(var_z,cul);var_z__arrow_index<=var_m2 ;var_z__arrow_index=var_z__arrow_index+1){var_z=var_z__arrow_index.ToString(cul);
	 var_nametosee=((string[])(var_values))[(int)(ParseDouble(var_z))]; 
	if (CompareEqual(var_nametosee,("Name")))  { 
	var_a=Other.GetStringFromObject(_reg.GetValue("Drivers\\Active\\"+((((string[])(var_subkeys))[(int)(ParseDouble(var_t))]))+"","Name"));
	if (Other.SubString(var_a,0,3)=="COM")  { 
	var_pnpid=Other.GetStringFromObject(_reg.GetValue("Drivers\\Active\\"+((((string[])(var_subkeys))[(int)(ParseDouble(var_t))]))+"","PnpId"));
	if (var_pnpid.ToUpper(cul).IndexOf("GPS",0).ToString(cul)!=(-1d).ToString(cul))  { 
	// Only one character after "COM" is returned: a name of "COM4:" gives "4".
	return (Other.SubString(var_a,3,1));
	}
	}
	 // Each subkey's value names are searched only up to the first "Name"; other values after it
	 // are not examined.
	 break;
	}
	}
	}
	// The empty result means no GPS driver was found.
	return ("");
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_scangps");
		return "";
	}
	}

	string _mnugoogle_click()
	{
	try{
	_frmsavegoogle.show();
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_mnugoogle_click");
		return "";
	}
	}

	string _mnubacklight_click()
	{
	try{
	// The flag is a lowercase "true" or "false" string and is flipped on every click.
	var_backlight=(!(var_backlight.ToLower(cul)=="true")).ToString(cul).ToLower(cul);
	if (var_backlight.ToLower(cul)=="true")  { 
	_hard.BackLightOn();
	} else {
	_hard.BackLightNormal();
	};
	_mnubacklight.Checked=bool.Parse(var_backlight.ToLower(cul));
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_mnubacklight_click");
		return "";
	}
	}

	string _chkset_click()
	{
	try{
	// With no selection or the first entry selected, the box is forced back to unchecked.
	if (_cmbgoocom.SelectedIndex<1d)  { 
	_chkset.Checked=bool.Parse("false".ToLower(cul));
	return "";
	 }
	if (_chkset.Checked.ToString(cul).ToLower(cul)=="true")  { 
	_txttitle.Text=_cmbgoocom.Items[_cmbgoocom.SelectedIndex].ToString();
	} else {
	_txttitle.Text="";
	};

	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_chkset_click");
		return "";
	}
	}

	string _gps2date(string var_x)
	{
	string var_t="";
	try{
	// The input is six digits: day, month and two-digit year. It is rebuilt as "20" +
	// year/month/day and parsed with yyyy/MM/dd, so the century is always 20.
	dateFormat="yyyy/mm/dd".ToLower(cul).Replace("m","M");
	var_t=("20")+Other.SubString(var_x,4,2)+("/");
	var_t=var_t+Other.SubString(var_x,2,2)+("/");
	var_t+=Other.SubString(var_x,0,2);
	// The parsed result is kept as text and read back as a tick count at the return.
	var_x=Other.DateTimeParse(var_t,dateFormat).ToString(cul);
	// An unchecked box gives day-first output and a checked one gives month-first; dateFormat
	// stays set to this output pattern after the call.
	if (_chkampm.Checked.ToString(cul).ToLower(cul)=="false")  { 
	dateFormat="dd/mm/yyyy".ToLower(cul).Replace("m","M");
	} else {
	dateFormat="mm/dd/yyyy".ToLower(cul).Replace("m","M");
	};
	return (new System.DateTime((long)(ParseDouble(var_x)))).ToString(dateFormat,cul);
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_gps2date");
		return "";
	}
	}

	string _buttdescclear_click()
	{
	try{
	_txtdescription.Text="";
	return "";
	}
	catch(System.Exception __ex)
	{
		ShowError(__ex, "_buttdescclear_click");
		return "";
	}
	}
}
}
