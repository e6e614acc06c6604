/*
 * Builds the list of serial ports shown in the port-scan form from two registry areas, sets the
 * device clock from the GPS date and time, draws the sun's direction on the compass form, and
 * handles menu and button events such as registration and opening a map. The scan and
 * clock-setting handlers share one recovery scheme. Once err_no is set, an exception saves their
 * locals into localVars, records its step number in a per-method err field and calls the method
 * again, which restores the locals and takes a short exit. _drawcompass needs _juliandate and
 * _sunposition to run first, and _sunposition hands its result on to _ecliptic2equator and
 * _azimuth.
 */
using System;

namespace Dbasic
{
	public partial class b4p 
	{
		/// <summary>
		/// Fills _lbcom with serial ports. The first line comes from Ident, followed by active
		/// drivers named COM..., sorted, then a "Bluetooth Serial Connections:" section built from
		/// Widcomm connection keys and sorted separately. _al1 is the scratch list for each section
		/// and is emptied at the end.
		/// </summary>
		string _mnuscancom_click()
		{
			string v_pnpidkey = "";
			string v_i = "";
			string v_j = "";
			string v_btkey = "";
			string v_gpsport = "";
			string v_key = "";
			string v_pnpid = "";
			string v_friendly = "";
			string v_bdnamekey = "";
			string v_comkey = "";
			string v_btvalue = "";
			string v_name = "";
			string v_keykey = "";
			string v_friendlykey = "";
			string v_namekey = "";
			string v_value = "";
			string v_subkey = "";
			int err_no = 0;
			bool v_resume = false;
			try {
				// On the re-entry made from the catch block, the seventeen locals come back from
				// localVars. Err 1 means the failure came after the driver list was already shown,
				// so v_resume skips the whole scan and only _al1 is cleared.
				if (err_mnuscancom_click > 0) {
					v_subkey = localVars[16];
					v_value = localVars[15];
					v_namekey = localVars[14];
					v_friendlykey = localVars[13];
					v_keykey = localVars[12];
					v_name = localVars[11];
					v_btvalue = localVars[10];
					v_comkey = localVars[9];
					v_bdnamekey = localVars[8];
					v_friendly = localVars[7];
					v_pnpid = localVars[6];
					v_key = localVars[5];
					v_gpsport = localVars[4];
					v_btkey = localVars[3];
					v_j = localVars[2];
					v_i = localVars[1];
					v_pnpidkey = localVars[0];
					if (err_mnuscancom_click == 1) {
						err_mnuscancom_click = 0;
						v_resume = true;
					}
				}
				if (!v_resume) {
					double v_ilast;
					double v_icount;
					double v_jlast;
					double v_jcount;
					// List height is 257 scaled by var_fg; an empty var_fg gives height 0.
					this._lbcom.Height = ((int)(257d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul)))));
					this._al1.Clear();
					this._lbcom.Items.Clear();
					this._frmscancomports.show();
					// All registry reads below go under the root key selected by 0x80000002.
					this._reg.RootKey(0x80000002u);
					this._lbcom.Items.Add(this.Other.GetStringFromObject(this._reg.GetValue("Ident", "Name")));
					this.var_subkeys = this._reg.GetSubKeyNames("Drivers\\Active");
					v_i = "0";
					// Loop bounds are doubles, and the index is kept as the string v_i and parsed
					// back on each access. With no subkeys, ilast is -1 and the body never runs.
					v_ilast = (((System.Array)this.var_subkeys).GetLength(0) - 1d);
					v_icount = double.Parse(v_i, cul);
					while (v_icount <= v_ilast) {
						v_subkey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
						this.var_values = this._reg.GetValueNames(("Drivers\\Active\\" + ((v_subkey == null) ? "" : v_subkey)));
						v_j = "0";
						v_jlast = (((System.Array)this.var_values).GetLength(0) - 1d);
						v_jcount = double.Parse(v_j, cul);
						// Only the first value named "Name" in each subkey matters. The break
						// after a match ends the inner loop whether or not the port was accepted.
						while (v_jcount <= v_jlast) {
							v_value = ((string[])this.var_values)[(int)((v_j == "") ? (0d) : (double.Parse(v_j, cul)))];
							if (CompareEqual(((v_value == null) ? "" : v_value), "Name")) {
								v_namekey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
								v_name = this.Other.GetStringFromObject(this._reg.GetValue(("Drivers\\Active\\" + ((v_namekey == null) ? "" : v_namekey)), "Name"));
								// Only drivers whose Name begins with "COM" are listed: "COM3"
								// passes and "BTD1" does not. The same subkey is then read again
								// for Key, FriendlyName and PnpId.
								if ((this.Other.SubString(v_name, 0, 3) == "COM")) {
									v_keykey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
									v_key = this.Other.GetStringFromObject(this._reg.GetValue(("Drivers\\Active\\" + ((v_keykey == null) ? "" : v_keykey)), "Key"));
									v_friendlykey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
									v_friendly = this.Other.GetStringFromObject(this._reg.GetValue(("Drivers\\Active\\" + ((v_friendlykey == null) ? "" : v_friendlykey)), "FriendlyName"));
									v_pnpidkey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
									v_pnpid = this.Other.GetStringFromObject(this._reg.GetValue(("Drivers\\Active\\" + ((v_pnpidkey == null) ? "" : v_pnpidkey)), "PnpId"));
									// The IndexOf result is compared as text with "-1". Any PnpId
									// containing GPS in any letter case records this port name in
									// v_gpsport.
									if (!((v_pnpid.ToUpper(cul).IndexOf("GPS", 0).ToString(cul) == (-1d).ToString(cul)))) {
										v_gpsport = v_name;
									}
									// The label is FriendlyName, or Key when FriendlyName is
									// empty. A non-empty PnpId then blanks it so that PnpId alone
									// follows the name. Example: name "COM2", FriendlyName "", Key
									// "K", PnpId "" gives "COM2 K"; with PnpId "P" it gives "COM2
									// P".
									if (CompareEqual(v_friendly, "")) {
										v_friendly = v_key;
									}
									if ((v_pnpid.Length > 0d)) {
										v_friendly = "";
									}
									this._al1.Add((v_name + " " + v_friendly + v_pnpid));
								}
								break;
							}
							v_jcount = v_jcount + 1d;
							v_j = v_jcount.ToString(cul);
						}
						v_icount = v_icount + 1d;
						v_i = v_icount.ToString(cul);
					}
					// Sorted driver entries are added after the Ident line, so that line stays
					// first.
					this._al1.Sort(this.Other.GetComparar(1));
					v_i = "0";
					v_ilast = (this._al1.Count - 1d);
					v_icount = double.Parse(v_i, cul);
					while (v_icount <= v_ilast) {
						this._lbcom.Items.Add(this._al1[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))].ToString());
						v_icount = v_icount + 1d;
						v_i = v_icount.ToString(cul);
					}
					// From here on an exception no longer reaches ShowError. The catch re-enters
					// with err 1, which ends the scan quietly with whatever the list already
					// holds.
					err_no = 1;
					this._lbcom.Items.Add("");
					this._lbcom.Items.Add("Bluetooth Serial Connections:");
					this._al1.Clear();
					this.var_subkeys = this._reg.GetSubKeyNames("Software\\Widcomm\\Connections");
					// With no Widcomm subkeys, the header stays but no entries follow it.
					if (!((((System.Array)this.var_subkeys).GetLength(0) < 1d))) {
						v_i = "0";
						v_ilast = (((System.Array)this.var_subkeys).GetLength(0) - 1d);
						v_icount = double.Parse(v_i, cul);
						while (v_icount <= v_ilast) {
							v_btkey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
							this.var_values = this._reg.GetValueNames(("Software\\Widcomm\\Connections\\" + ((v_btkey == null) ? "" : v_btkey)));
							v_j = "0";
							v_jlast = (((System.Array)this.var_values).GetLength(0) - 1d);
							v_jcount = double.Parse(v_j, cul);
							while (v_jcount <= v_jlast) {
								v_btvalue = ((string[])this.var_values)[(int)((v_j == "") ? (0d) : (double.Parse(v_j, cul)))];
								// A connection is listed only if it has a ComPortNumber value, and
								// the entry reads "COM" + port + ": " + BDName. Example: port "5"
								// and BDName "Phone" give "COM5: Phone".
								if (CompareEqual(((v_btvalue == null) ? "" : v_btvalue), "ComPortNumber")) {
									v_bdnamekey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
									v_name = this.Other.GetStringFromObject(this._reg.GetValue(("Software\\Widcomm\\Connections\\" + ((v_bdnamekey == null) ? "" : v_bdnamekey)), "BDName"));
									v_comkey = ((string[])this.var_subkeys)[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))];
									v_friendly = this.Other.GetStringFromObject(this._reg.GetValue(("Software\\Widcomm\\Connections\\" + ((v_comkey == null) ? "" : v_comkey)), "ComPortNumber"));
									this._al1.Add(("COM" + v_friendly + ": " + v_name));
									break;
								}
								v_jcount = v_jcount + 1d;
								v_j = v_jcount.ToString(cul);
							}
							v_icount = v_icount + 1d;
							v_i = v_icount.ToString(cul);
						}
						this._al1.Sort(this.Other.GetComparar(1));
						v_i = "0";
						v_ilast = (this._al1.Count - 1d);
						v_icount = double.Parse(v_i, cul);
						while (v_icount <= v_ilast) {
							this._lbcom.Items.Add(this._al1[(int)((v_i == "") ? (0d) : (double.Parse(v_i, cul)))].ToString());
							v_icount = v_icount + 1d;
							v_i = v_icount.ToString(cul);
						}
					}
				}
				// Reached both on a normal finish and on the recovery re-entry, so _al1 is left
				// empty either way.
				this._al1.Clear();
				return "";
			} catch (Exception e) {
				if (err_no > 0) {
					lastError = e;
					err_mnuscancom_click = err_no;
					// This order must match the indexes read back at the top of the method.
					localVars = new string[17] {v_pnpidkey, v_i, v_j, v_btkey, v_gpsport, v_key, v_pnpid, v_friendly, v_bdnamekey, v_comkey, v_btvalue, v_name, v_keykey, v_friendlykey, v_namekey, v_value, v_subkey};
					return this._mnuscancom_click();
				}
				ShowError(e, "_mnuscancom_click");
				return "";
			}
		}

		/// <summary>
		/// Ignores the first entry of _cmbgoocom. Any other selection replaces the description with
		/// the value plus a line break, and also replaces the title when _chkset is checked.
		/// </summary>
		string _cmbgoocom_selectionchanged(string var_index, string var_value)
		{
			try {
				if ((this._cmbgoocom.SelectedIndex.ToString(cul) == "0")) {
					return "";
				}
				this._txtdescription.Text = (var_value + "\r\n");
				if ((this._chkset.Checked.ToString(cul).ToLower(cul) == "true")) {
					this._txttitle.Text = var_value;
				}
				return "";
			} catch (Exception e) {
				ShowError(e, "_cmbgoocom_selectionchanged");
				return "";
			}
		}

		/// <summary>
		/// Under root key 0x80000001, ensures var_regkey exists and writes into its Path value the
		/// program folder joined with shashin.exe.
		/// </summary>
		string _registerpath()
		{
			try {
				this._reg.RootKey(0x80000001u);
				this._reg.CreateSubKey("", this.var_regkey);
				this._reg.SetStringValue(this.var_regkey, "Path", (this.b4pdir + "\\shashin.exe"));
				return "";
			} catch (Exception e) {
				ShowError(e, "_registerpath");
				return "";
			}
		}

		/// <summary>
		/// _timerreg is stopped while the key prompt is open. A match with var_honyaku stores it as
		/// Owner, disables the menu item and leaves the timer stopped. Any other non-empty entry
		/// shows an error and an empty one shows nothing; in both cases the timer starts again.
		/// </summary>
		string _mnuregister_click()
		{
			string v_i = "";
			try {
				this._timerreg.Enabled = Convert.ToBoolean("false".ToLower(cul));
				v_i = this._input.Show("Please enter your registration key\r\nand press the [OK] button.", "Registration", "", -1, -1);
				if (v_i == this.var_honyaku) {
					this._reg.RootKey(0x80000001u);
					this._reg.SetStringValue(this.var_regkey, "Owner", this.var_honyaku);
					System.Windows.Forms.MessageBox.Show("The software is now registered. Thank you!", " Confirmation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1).ToString(cul);
					this._mnuregister.Enabled = Convert.ToBoolean("false".ToLower(cul));
					return "";
				}
				if (!(v_i == "")) {
					System.Windows.Forms.MessageBox.Show("Wrong registration key!", " Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1).ToString(cul);
				}
				this._timerreg.Enabled = Convert.ToBoolean("true".ToLower(cul));
				return "";
			} catch (Exception e) {
				ShowError(e, "_mnuregister_click");
				return "";
			}
		}

		/// <summary>
		/// Builds local time from the GPS UTC date and time plus zone hours, asks for confirmation,
		/// then sets the device clock through a new SysTime. Nothing happens while _signallost
		/// reports the signal as lost.
		/// </summary>
		string _mnusetsystemdatetime_click()
		{
			string v_i = "";
			string v_j = "";
			string v_k = "";
			int err_no = 0;
			try {
				// Re-entry from the catch with err 1 means the failure came while the clock was
				// being set, so only the error box is shown.
				if (err_mnusetsystemdatetime_click > 0) {
					v_k = localVars[2];
					v_j = localVars[1];
					v_i = localVars[0];
					if (err_mnusetsystemdatetime_click == 1) {
						err_mnusetsystemdatetime_click = 0;
						System.Windows.Forms.MessageBox.Show("Error setting Date and Time.", " GPS Date and Time", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1).ToString(cul);
						return "";
					}
				}
				if ((this._signallost("1").ToLower(cul) == "true")) {
					return "";
				}
				// Date and time are parsed separately with dateFormat and timeFormat. The date's
				// value is kept as text and parsed back as a tick count in the sum below.
				v_j = this.Other.DateTimeParse(this._gps2date(this._gps.UTCDate), this.dateFormat).ToString(cul);
				// Taking the time modulo one day's ticks keeps only the time of day. This lets it
				// be added to the date's ticks.
				v_k = (this.Other.DateTimeParse(this._gps2time(this._gps.UTCTime), this.timeFormat) % TimeSpan.TicksPerDay).ToString(cul);
				// The zone offset var_zt plus var_sv, in hours, is converted to ticks. Example: 9 + 0
				// hours adds 3.24E+11 ticks.
				v_k = ((((v_j == "") ? (0d) : (double.Parse(v_j, cul))) + ((v_k == "") ? (0d) : (double.Parse(v_k, cul))) + ((((this.var_zt == "") ? (0d) : (double.Parse(this.var_zt, cul))) + ((this.var_sv == "") ? (0d) : (double.Parse(this.var_sv, cul)))) * TimeSpan.TicksPerHour))).ToString(cul);
				// Example: date ticks D, time of day T and var_zt "9" give a local time nine hours
				// after D+T.
				System.DateTime v_local = new System.DateTime((long)((v_k == "") ? (0d) : (double.Parse(v_k, cul))));
				// The dialog's result is held as its integer value in text.
				v_i = ((int)System.Windows.Forms.MessageBox.Show(("GPS date and time converted to local is \r\n" + v_local.ToString(this.dateFormat, cul) + " " + v_local.ToString(this.timeFormat, cul) + "\r\nSet the device?"), " Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
				// No leaves the clock unchanged.
				if (CompareEqual(v_i, ((int)System.Windows.Forms.DialogResult.No).ToString(cul))) {
					return "";
				}
				// Past this point, failures are reported by the re-entered call with its own
				// message instead of ShowError.
				err_no = 1;
				// Any earlier SysTime is dropped from htControls and the new one takes its name.
				// htShemotAzamim gets it only if not already present.
				this.htControls.Remove("_systime");
				this._systime = new SysTime.SysTime();
				this.htControls.Add("_systime", this._systime);
				if (!(this.CEnhancedObject.htShemotAzamim.Contains(this._systime))) this.CEnhancedObject.htShemotAzamim.Add(this._systime, "_systime");
				// SetDate takes month, day and year, in that order.
				this._systime.SetDate(v_local.Month, v_local.Day, v_local.Year);
				this._systime.SetTime(v_local.Hour, v_local.Minute, v_local.Second);
				System.Windows.Forms.MessageBox.Show("GPS Date and Time set.", " GPS Date and Time", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1).ToString(cul);
				return "";
			} catch (Exception e) {
				if (err_no > 0) {
					lastError = e;
					err_mnusetsystemdatetime_click = err_no;
					localVars = new string[3] {v_i, v_j, v_k};
					return this._mnusetsystemdatetime_click();
				}
				ShowError(e, "_mnusetsystemdatetime_click");
				return "";
			}
		}

		/// <summary>
		/// Draws the compass bitmap and a line from (120, 120)·var_fg toward the sun, ending in a
		/// filled circle. It then writes azimuth and altitude in whole degrees on the two buttons.
		/// </summary>
		string _drawcompass()
		{
			string v_i = "";
			string v_j = "";
			string v_k = "";
			try {
				// Longitude and latitude are divided by var_rad, the same divisor _sunposition
				// uses to turn degree values into the radians Math.Sin takes.
				this.var_gl = ((((this.var_geo_lon == "") ? (0d) : (double.Parse(this.var_geo_lon, cul))) / ((this.var_rad == "") ? (0d) : (double.Parse(this.var_rad, cul))))).ToString(cul);
				this.var_gb = ((((this.var_geo_lat == "") ? (0d) : (double.Parse(this.var_geo_lat, cul))) / ((this.var_rad == "") ? (0d) : (double.Parse(this.var_rad, cul))))).ToString(cul);
				this._frmcompass.drawImage(this._frmcompass.graphics, this.Other.GetBitmapFromString("images/compass.bmp"), ((int)(30d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))), ((int)(30d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))), ((int)(210d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))), ((int)(210d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))));
				// _juliandate must run before _sunposition, which reads var_jd. var_az and var_ho
				// are read only after both calls.
				this._juliandate();
				this._sunposition();
				// The sign of var_ho picks the marker colour: one ARGB value below zero, another
				// otherwise.
				if ((((this.var_ho == "") ? (0d) : (double.Parse(this.var_ho, cul))) < 0d)) {
					v_i = "-8093052";
				}
				else {
					v_i = "-256";
				}
				// The end point lies at radius 75·var_fg and moves clockwise from straight up as
				// var_az grows. Example: var_fg 1 and var_az 0 give (120, 45); var_az of a quarter
				// turn in radians gives (195, 120).
				v_k = (((120d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul)))) + (((Math.Sin(((this.var_az == "") ? (0d) : (double.Parse(this.var_az, cul)))) * 75d) * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))))).ToString(cul);
				v_j = (((120d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul)))) - (((Math.Cos(((this.var_az == "") ? (0d) : (double.Parse(this.var_az, cul)))) * 75d) * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))))).ToString(cul);
				this._frmcompass.line(this._frmcompass.graphics, ((int)(120d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))), ((int)(120d * ((this.var_fg == "") ? (0d) : (double.Parse(this.var_fg, cul))))), ((int)((v_k == "") ? (0d) : (double.Parse(v_k, cul)))), ((int)((v_j == "") ? (0d) : (double.Parse(v_j, cul)))), System.Drawing.Color.White, false, false);
				this._frmcompass.circle(this._frmcompass.graphics, ((int)((v_k == "") ? (0d) : (double.Parse(v_k, cul)))), ((int)((v_j == "") ? (0d) : (double.Parse(v_j, cul)))), 6, System.Drawing.Color.FromArgb(int.Parse(v_i, cul)), true);
				// Multiplying by var_rad turns the radian values back into degrees before
				// rounding.
				this._imgbuttaz.Text = ("Azimuth " + Math.Round((((this.var_az == "") ? (0d) : (double.Parse(this.var_az, cul))) * ((this.var_rad == "") ? (0d) : (double.Parse(this.var_rad, cul)))), 0).ToString(cul) + "°");
				this._imgbuttalt.Text = ("Altitude " + Math.Round((((this.var_ho == "") ? (0d) : (double.Parse(this.var_ho, cul))) * ((this.var_rad == "") ? (0d) : (double.Parse(this.var_rad, cul)))), 0).ToString(cul) + "°");
				return "";
			} catch (Exception e) {
				ShowError(e, "_drawcompass");
				return "";
			}
		}

		string _imgbuttupdate_click()
		{
			try {
				this._drawcompass();
				return "";
			} catch (Exception e) {
				ShowError(e, "_imgbuttupdate_click");
				return "";
			}
		}

		/// <summary>
		/// Computes a longitude in radians from var_jd and passes it with latitude "0" to
		/// _ecliptic2equator. It then calls _azimuth with var_raz and var_dez.
		/// </summary>
		string _sunposition()
		{
			string v_i = "";
			string v_j = "";
			string v_k = "";
			try {
				// t counts years of 365.25 days from day 2451545 plus a small fixed day offset.
				// Example: var_jd 2451910.25 gives t of about 1.000002.
				v_k = (((((this.var_jd == "") ? (0d) : (double.Parse(this.var_jd, cul))) - 2451545d) + 0.00074074) / 365.25).ToString(cul);
				double v_t = ((v_k == "") ? (0d) : (double.Parse(v_k, cul)));
				double v_rad = ((this.var_rad == "") ? (0d) : (double.Parse(this.var_rad, cul)));
				// The longitude starts as a linear term in degrees: 280.4603 at t 0. Each
				// following step adds one sine term whose angle, in degrees, is divided by v_rad
				// before Math.Sin.
				v_i = ((280.4603d + (360.00769d * v_t))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + ((1.9146d - (5E-05d * v_t)) * Math.Sin((((359.991d * v_t) + 357.538d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.02d * Math.Sin((((719.981d * v_t) + 355.05d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0048d * Math.Sin((((19.341d * v_t) + 234.95d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.002d * Math.Sin((((329.64d * v_t) + 247.1d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0018d * Math.Sin((((4452.67d * v_t) + 297.8d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0018d * Math.Sin((((0.2d * v_t) + 251.3d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0015d * Math.Sin((((450.37d * v_t) + 343.2d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0013d * Math.Sin((((225.18d * v_t) + 81.4d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0008d * Math.Sin((((659.29d * v_t) + 132.5d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0007d * Math.Sin((((90.38d * v_t) + 153.3d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0007d * Math.Sin((((30.35d * v_t) + 206.8d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0006d * Math.Sin((((337.18d * v_t) + 29.8d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0005d * Math.Sin((((1.5d * v_t) + 207.4d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0005d * Math.Sin((((22.81d * v_t) + 291.2d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0004d * Math.Sin((((315.56d * v_t) + 234.9d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0004d * Math.Sin((((299.3d * v_t) + 157.3d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0004d * Math.Sin((((720.02d * v_t) + 21.1d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0003d * Math.Sin((((1079.97d * v_t) + 352.5d)) / v_rad)))).ToString(cul);
				v_i = ((double.Parse(v_i, cul) + (0.0003d * Math.Sin((((44.43d * v_t) + 329.7d)) / v_rad)))).ToString(cul);
				// The result of _ang is divided by v_rad, and a negative value has var_pi2 added
				// once.
				v_i = ((double.Parse(this._ang(v_i), cul) / v_rad)).ToString(cul);
				if ((double.Parse(v_i, cul) < 0d)) {
					v_i = ((double.Parse(v_i, cul) + ((this.var_pi2 == "") ? (0d) : (double.Parse(this.var_pi2, cul))))).ToString(cul);
				}
				v_j = "0";
				this._ecliptic2equator(v_i, v_j);
				this._azimuth(this.var_raz, this.var_dez);
				return "";
			} catch (Exception e) {
				ShowError(e, "_sunposition");
				return "";
			}
		}

		/// <summary>
		/// Skipped while the signal is reported lost. Otherwise it runs _pickcoordinates and opens
		/// var_browser on a map query, where "%2C" is the URL-encoded comma between latitude and
		/// longitude.
		/// </summary>
		string _mnuopenge_click()
		{
			try {
				if ((this._signallost("1").ToLower(cul) == "true")) {
					return "";
				}
				this._pickcoordinates();
				this.Other.Shell(this.var_browser, ("http://maps.google.com/maps?f=q&output=html&zoom=3&q=" + this.var_ggb + "%2C" + this.var_ggl));
				return "";
			} catch (Exception e) {
				ShowError(e, "_mnuopenge_click");
				return "";
			}
		}

		/// <summary>
		/// Copies the current latitude, longitude and altitude into var_ggb, var_ggl and var_ggh.
		/// When _chktokyo is checked, latitude and longitude are replaced by elements 0 and 1 of
		/// the array ChangeDatum returns for the fixed parameters, and altitude stays as copied.
		/// </summary>
		string _pickcoordinates()
		{
			try {
				this.var_ggb = this.var_geo_lat;
				this.var_ggl = this.var_geo_lon;
				this.var_ggh = this.var_geo_alt;
				if ((this._chktokyo.Checked.ToString(cul).ToLower(cul) == "true")) {
					this.var_utm = this._converter.ChangeDatum(((this.var_ggb == "") ? (0d) : (double.Parse(this.var_ggb, cul))), ((this.var_ggl == "") ? (0d) : (double.Parse(this.var_ggl, cul))), 6377397.155d, 0.003342773182174806d, 6378137d, 0.0033528106647474805d, -147d, 506d, 687d);
					this.var_ggb = ((double[])this.var_utm)[0].ToString(cul);
					this.var_ggl = ((double[])this.var_utm)[1].ToString(cul);
				}
				return "";
			} catch (Exception e) {
				ShowError(e, "_pickcoordinates");
				return "";
			}
		}

		/// <summary>
		/// Shows the save form before _setfilename runs.
		/// </summary>
		string _buttsavekml_click()
		{
			try {
				this._frmsavegoogle.show();
				this._setfilename();
				return "";
			} catch (Exception e) {
				ShowError(e, "_buttsavekml_click");
				return "";
			}
		}
	}
}
