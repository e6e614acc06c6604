/*
 * Checks a first start with no saved settings: default port and rate, the settings panel, the
 * menus, the registration reminder and the two-step exit that writes the settings file. A second
 * test shows the help text, which typing cannot change.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
	public StartTests()
	{
		App.Reset();
	}

	[Fact]
	public void FirstStartShowsTheSettingsRemindsToRegisterAndExitsOnlyWhenConfirmed()
	{
		using (App app = new App())
		{
			Assert.Equal("Connect", app.Text("_buttopengps"));
			Assert.Contains("Quick Mark", app.Text("_imgsat"));
			Assert.True(app.Get(() => app.C<Control>("_pansetting").Visible));
			Assert.Equal("COM7", app.Text("_cmbgpsport"));
			Assert.Equal("4800", app.Text("_cmbgpsrate"));
			Assert.Matches(@"^Info: Your time zone is GMT [+-]\d\d\.\d\dH$", app.Text("_labtz"));
			Assert.Equal("Menu Actions", app.Get(() => app.Program.mainForm.Menu.MenuItems[0].Text + " " + app.Program.mainForm.Menu.MenuItems[1].Text));
			Assert.Equal(15, app.Get(() => app.C<MenuItem>("_mnufile").MenuItems.Count));
			Assert.Equal(5, app.Get(() => app.C<MenuItem>("_mnuactions").MenuItems.Count));

			// A tick of the registration timer shows the reminder.
			app.Tick("_timerreg");
			Assert.StartsWith("Unregistered Software: Please register", app.LastDialog);

			// The first exit only hides the settings panel; only a Yes answer ends the program.
			app.Click("_mnuexit");
			Assert.False(app.Get(() => app.C<Control>("_pansetting").Visible));
			Assert.True(app.Running);

			app.Answers("No");
			app.Click("_mnuexit");
			Assert.StartsWith("Confirmation: Sure to close", app.LastDialog);
			Assert.True(app.Running);

			app.Answers("Yes");
			app.Click("_mnuexit");
			App.Until(() => !app.Running, "the program to end");
		}
		Assert.True(File.Exists(Path.Combine(App.Folder, "shashin.ini")));
	}

	[Fact]
	public void HelpShowsTheTextAndTypingChangesNothing()
	{
		using (App app = new App())
		{
			app.Click("_butthelp");
			Assert.True(app.Get(() => app.C<Control>("_txtinfo").FindForm().Visible));
			string help = app.Text("_txtinfo");
			Assert.Contains("GPS port", help);
			// The help text ignores typing, while the author box accepts it.
			app.Type("_txtinfo", 'x');
			Assert.Equal(help, app.Text("_txtinfo"));
			app.Type("_txtauthor", 'x');
			Assert.Equal("x", app.Text("_txtauthor"));
		}
	}
}
