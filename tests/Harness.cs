// Starts the program as Main does (new b4p(args) on an STA thread) and drives it through its real
// controls. Modal dialogs are answered by a timer on the program's own thread, in the order queued.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class App : IDisposable
{
	public static readonly string Folder = Path.GetDirectoryName(typeof(b4p).Assembly.Location);
	public static readonly string Stubs;
	// The program's own key under HKEY_CURRENT_USER, as its _globals sets it.
	public static readonly string RegistryKey;
	private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	public b4p Program;
	public readonly List<string> Dialogs = new List<string>();
	private readonly Queue<string> answers = new Queue<string>();
	private readonly HashSet<Form> answered = new HashSet<Form>();
	private readonly Thread thread;

	static App()
	{
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "gps-photo-tests-registry"));
		string dir = Folder;
		while (!Directory.Exists(Path.Combine(dir, "stubs")))
			dir = Path.GetDirectoryName(dir);
		Stubs = Path.Combine(dir, "stubs");
		Environment.SetEnvironmentVariable("PATH", Path.Combine(Stubs, "hosts") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
		b4p globals = (b4p)FormatterServices.GetUninitializedObject(typeof(b4p));
		typeof(b4p).GetMethod("_globals", Private).Invoke(globals, null);
		RegistryKey = (string)typeof(b4p).GetField("var_regkey", Private).GetValue(globals);
	}

	// A program folder with no settings, documents, ports or host log, and no registry entries.
	public static void Reset()
	{
		foreach (string file in new[] { "shashin.ini", "hosts.log" })
			File.Delete(Path.Combine(Folder, file));
		foreach (string file in Directory.GetFiles(Folder, "COM*"))
			File.Delete(file);
		if (Directory.Exists(Path.Combine(Folder, "documents")))
			Directory.Delete(Path.Combine(Folder, "documents"), true);
		Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(RegistryKey, false);
		foreach (string key in new[] { "Ident", "Drivers", "Software" })
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(key, false);
	}

	public App(params string[] startAnswers)
	{
		Answers(startAnswers);
		thread = new Thread(Run);
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
		Until(() => Program != null && Program.mainForm != null && Program.mainForm.Visible, "the main window");
	}

	private void Run()
	{
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 50;
		timer.Tick += delegate { Watch(); };
		timer.Start();
		new b4p(new string[0]);
		timer.Dispose();
	}

	// Queues the buttons that the next dialogs are answered with; "=text" first types text into
	// the dialog's text or file name box, then presses OK or Save.
	public void Answers(params string[] buttons)
	{
		lock (answers)
			foreach (string button in buttons)
				answers.Enqueue(button);
	}

	private void Watch()
	{
		answered.RemoveWhere(f => !f.Visible);
		Form[] forms = new Form[Application.OpenForms.Count];
		((ICollection)Application.OpenForms).CopyTo(forms, 0);
		foreach (Form form in forms)
		{
			if (Program == null && form is CEnhancedForm)
				Program = (b4p)typeof(CEnhancedForm).GetField("app", Private).GetValue(form);
			if (form is CEnhancedForm || !form.Visible || !answered.Add(form))
				continue;
			FieldInfo text = form.GetType().GetField("msgbox_text", Private);
			lock (Dialogs)
				Dialogs.Add(form.Text.Trim() + ": " + (text != null ? (string)text.GetValue(form) : Texts(form)));
			string answer;
			lock (answers)
				answer = answers.Count > 0 ? answers.Dequeue() : "OK";
			if (answer.StartsWith("="))
			{
				Find(form, c => c is TextBox || c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = answer.Substring(1);
				answer = text == null && Find(form, c => c is Button && c.Text == "OK") != null ? "OK" : "Save";
			}
			Button button = (Button)(Find(form, c => c is Button && c.Text.Replace("&", "") == answer) ?? Find(form, c => c is Button && (c.Text == "OK" || c.Text == "&No" || c.Text == "No")));
			// Pressed after this tick, so that a dialog which the press opens is answered too.
			button.BeginInvoke((MethodInvoker)button.PerformClick);
		}
	}

	private static Control Find(Control parent, Predicate<Control> match)
	{
		foreach (Control c in parent.Controls)
		{
			if (match(c) && c.Visible)
				return c;
			Control inner = Find(c, match);
			if (inner != null)
				return inner;
		}
		return null;
	}

	// The texts of a dialog's labels and boxes.
	private static string Texts(Control parent)
	{
		string all = "";
		foreach (Control c in parent.Controls)
			all += (c is Label || c is TextBox || c is ComboBox ? c.Text + " " : "") + Texts(c);
		return all;
	}

	public string LastDialog
	{
		get { lock (Dialogs) return Dialogs.Count == 0 ? "" : Dialogs[Dialogs.Count - 1]; }
	}

	public int DialogCount
	{
		get { lock (Dialogs) return Dialogs.Count; }
	}

	// Runs on the program's thread; dialogs that the action opens are answered meanwhile.
	public void Do(Action action)
	{
		Exception error = null;
		Program.mainForm.Invoke((MethodInvoker)delegate
		{
			try { action(); }
			catch (Exception e) { error = e; }
		});
		if (error != null)
			throw new InvalidOperationException("On the program's thread: " + error.Message, error);
	}

	public T Get<T>(Func<T> read)
	{
		T value = default(T);
		Do(() => value = read());
		return value;
	}

	public T C<T>(string name)
	{
		return (T)Program.htControls[name];
	}

	public string Text(string name)
	{
		return Get(() => C<Control>(name).Text);
	}

	public string Var(string name)
	{
		return Get(() => (string)typeof(b4p).GetField(name, Private).GetValue(Program));
	}

	// What the main window's screen area shows: the text last drawn on it.
	public string Screen
	{
		get { return Get(() => Program.mainForm.AccessibleDescription); }
	}

	// A user's click on a button, check box or menu item.
	public void Click(string name)
	{
		Do(delegate
		{
			object c = Program.htControls[name];
			if (c is MenuItem)
				((MenuItem)c).PerformClick();
			else if (c is Button)
				((Button)c).PerformClick();
			else
				typeof(Control).GetMethod("OnClick", Private).Invoke(c, new object[] { EventArgs.Empty });
		});
	}

	public void Pick(string name, int index)
	{
		Do(() => C<ListControl>(name).SelectedIndex = index);
	}

	// A key typed into a text box, as the window system delivers it.
	public void Type(string name, char key)
	{
		Do(delegate
		{
			Control box = C<Control>(name);
			box.Focus();
			Message m = Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero);
			typeof(Control).GetMethod("WndProc", Private).Invoke(box, new object[] { m });
		});
	}

	public void Tick(string timer)
	{
		Do(() => typeof(System.Windows.Forms.Timer).GetMethod("OnTick", Private).Invoke(C<object>(timer), new object[] { EventArgs.Empty }));
	}

	// Whether an antenna button shows "on": the placeholders are grey (off) and green (on).
	public bool AntennaOn(string name)
	{
		Color c = Get(() => ((Bitmap)C<CEnhancedImageButton>(name).MyBitmap).GetPixel(1, 1));
		return c.G - c.R > 60;
	}

	public bool Running
	{
		get { return thread.IsAlive; }
	}

	public static void Until(Func<bool> condition, string what, int milliseconds = 15000)
	{
		DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
		while (!condition())
		{
			if (DateTime.Now > end)
				throw new TimeoutException("Waited in vain for " + what);
			Thread.Sleep(50);
		}
	}

	public void Dispose()
	{
		if (thread.IsAlive && Program.mainForm != null)
			Program.mainForm.BeginInvoke((MethodInvoker)delegate
			{
				Program.quitFlag = true;
				Program.mainForm.Close();
			});
		thread.Join(15000);
	}
}
