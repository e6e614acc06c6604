// Stand-ins for the handheld device that the program ran on: System.Hardware (the device itself) and
// SysTime (its clock). They let the program's code run here; SysTime prints the date and time it is
// asked to set and leaves this machine's clock alone.
using System.Windows.Forms;

namespace System
{
	public class Hardware
	{
		public string NetVersion
		{
			get { return Environment.Version.ToString(); }
		}

		public void GCCollect()
		{
			GC.Collect();
		}

		public void BackLightOn()
		{
			Console.WriteLine("Device stand-in: backlight always on");
		}

		public void BackLightNormal()
		{
			Console.WriteLine("Device stand-in: backlight normal");
		}

		// Hides the program behind the device's Today screen: its forms are minimized.
		public void ShowTodayScreen()
		{
			Form[] forms = new Form[Application.OpenForms.Count];
			((Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
			foreach (Form form in forms)
				form.WindowState = FormWindowState.Minimized;
		}
	}
}

namespace SysTime
{
	using System;

	public class SysTime
	{
		public void SetDate(int month, int day, int year)
		{
			Console.WriteLine("SysTime stand-in: date set to {0:0000}-{1:00}-{2:00}", year, month, day);
		}

		public void SetTime(int hour, int minute, int second)
		{
			Console.WriteLine("SysTime stand-in: time set to {0:00}:{1:00}:{2:00}", hour, minute, second);
		}
	}
}
