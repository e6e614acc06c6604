// Replacement for the runtime library that the generated code in src/ was built against: the event
// dispatcher, the forms and controls, the helper class Other and the file streams. Only the members
// that src/ calls.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName, string subName);
	}

	public class CEnhancedObject
	{
		private readonly b4p app;
		private readonly Hashtable routes = new Hashtable();
		public Hashtable htShemotAzamim = new Hashtable();

		public CEnhancedObject(b4p app)
		{
			this.app = app;
		}

		// Calls the b4p sub "<name>_<event>" (or the sub routed to that event) with the event's values.
		public void Raise(object source, string eventName, params string[] values)
		{
			string name = htShemotAzamim[source] as string;
			if (name == null)
				return;
			string key = (name + "_" + eventName).ToLowerInvariant();
			MethodInfo sub = typeof(b4p).GetMethod((routes[key] as string) ?? key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
			if (sub == null)
				return;
			object[] args = new object[sub.GetParameters().Length];
			for (int i = 0; i < args.Length; i++)
				args[i] = i < values.Length ? values[i] : "";
			sub.Invoke(app, args);
		}

		// Library objects raise their events with sender = { object, event name }.
		public void MetapelEruim(object sender, EventArgs e)
		{
			object[] source = (object[])sender;
			Raise(source[0], (string)source[1]);
		}

		public void AddRunTimeEvent(object o, string name, string eventName, string subName)
		{
			if (!htShemotAzamim.Contains(o))
				htShemotAzamim.Add(o, name);
			routes[(name + "_" + eventName).ToLowerInvariant()] = subName;
		}

		internal void Register(object o, string name)
		{
			app.htControls[name] = o;
			htShemotAzamim[o] = name;
		}

		internal CEnhancedObject Place(Control c, string name, Control parent, int left, int top, int width, int height, string text)
		{
			c.Name = name;
			c.Text = text;
			c.SetBounds(left, top, width, height);
			parent.Controls.Add(c);
			Register(c, name);
			return this;
		}

		internal void RaiseSelection(object list, int index, IList items)
		{
			if (index >= 0)
				Raise(list, "selectionchanged", index.ToString(CultureInfo.InvariantCulture), items[index].ToString());
		}
	}

	// The drawing operations of a form's surface.
	public static class CGDIExtIndirect
	{
		public static void DrawImage(Graphics g, Image image, int left, int top, int right, int bottom)
		{
			g.DrawImage(image, Rectangle.FromLTRB(left, top, right, bottom));
		}

		public static void DrawString(Graphics g, string text, double fontSize, int left, int top, int right, int bottom, Color color)
		{
			using (Font font = new Font(FontFamily.GenericSansSerif, (float)fontSize))
			using (SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, RectangleF.FromLTRB(left, top, right, bottom));
		}

		public static void Line(Graphics g, int x1, int y1, int x2, int y2, Color color, bool box, bool fill)
		{
			Rectangle r = Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			using (SolidBrush brush = new SolidBrush(color))
			using (Pen pen = new Pen(color))
			{
				if (box && fill)
					g.FillRectangle(brush, r);
				else if (box)
					g.DrawRectangle(pen, r);
				else
					g.DrawLine(pen, x1, y1, x2, y2);
			}
		}

		public static void Circle(Graphics g, int x, int y, int radius, Color color, bool fill)
		{
			Rectangle r = new Rectangle(x - radius, y - radius, 2 * radius, 2 * radius);
			using (SolidBrush brush = new SolidBrush(color))
			using (Pen pen = new Pen(color))
			{
				if (fill)
					g.FillEllipse(brush, r);
				else
					g.DrawEllipse(pen, r);
			}
		}
	}

	// A form whose background is a bitmap that the program draws on; every drawing shows at once.
	public class CEnhancedFormBase : Form
	{
		private readonly Bitmap surface = new Bitmap(480, 536);
		public readonly Graphics graphics;

		public CEnhancedFormBase()
		{
			graphics = Graphics.FromImage(surface);
			graphics.Clear(Color.White);
			BackgroundImage = surface;
			BackgroundImageLayout = ImageLayout.None;
			ClientSize = new Size(240, 268);
		}

		public void drawImage(Graphics g, Image image, int left, int top, int right, int bottom)
		{
			CGDIExtIndirect.DrawImage(g, image, left, top, right, bottom);
			Refresh();
		}

		public void drawString(Graphics g, string text, double fontSize, int left, int top, int right, int bottom, Color color)
		{
			CGDIExtIndirect.DrawString(g, text, fontSize, left, top, right, bottom, color);
			// The drawn text is otherwise only pixels; screen readers get it here.
			AccessibleDescription = text;
			Refresh();
		}

		public void line(Graphics g, int x1, int y1, int x2, int y2, Color color, bool box, bool fill)
		{
			CGDIExtIndirect.Line(g, x1, y1, x2, y2, color, box, fill);
			Refresh();
		}

		public void circle(Graphics g, int x, int y, int radius, Color color, bool fill)
		{
			CGDIExtIndirect.Circle(g, x, y, radius, color, fill);
			Refresh();
		}

		// The form grows with its controls when they are scaled up.
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			Size size = new Size(240, 268);
			foreach (Control c in Controls)
				size = new Size(Math.Max(size.Width, c.Right), Math.Max(size.Height, c.Bottom));
			if (ClientSize != size)
				ClientSize = size;
		}
	}

	public class CEnhancedForm : CEnhancedFormBase, IEnhancedControl
	{
		private readonly b4p app;
		private readonly CEnhancedObject owner;
		public bool cancelClose;

		public CEnhancedForm(b4p app, string name, string text)
		{
			this.app = app;
			owner = app.CEnhancedObject;
			Name = name;
			Text = text;
			owner.Register(this, name);
			FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				if (app.quitFlag)
					return;
				cancelClose = false;
				owner.Raise(this, "close");
				if (cancelClose)
					e.Cancel = true;
				else if (this != app.mainForm)
				{
					e.Cancel = true;
					Hide();
				}
			};
			FormClosed += delegate
			{
				if (this == app.mainForm)
					app.CloseProgram();
			};
		}

		public void show()
		{
			if (app.mainForm == null)
			{
				app.mainForm = this;
				app.shownForm = this;
			}
			Show();
			BringToFront();
			Activate();
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedLabel : Label, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedLabel(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
			BackColor = Color.Transparent;
			UseMnemonic = false;
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedButton : Button, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedButton(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
			Click += delegate { owner.Raise(this, "click"); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedImageButton : CEnhancedButton
	{
		public CEnhancedImageButton(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
			: base(app, name, parent, left, top, width, height, text)
		{
			ImageAlign = ContentAlignment.TopCenter;
		}

		public Image MyBitmap
		{
			get { return Image; }
			set { Image = value; }
		}
	}

	public class CEnhancedTextBox : TextBox, IEnhancedControl
	{
		private readonly CEnhancedObject owner;
		// Set by a keypress sub to drop the key.
		public bool handled;

		public CEnhancedTextBox(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
			KeyPress += delegate(object sender, KeyPressEventArgs e)
			{
				handled = false;
				owner.Raise(this, "keypress", e.KeyChar.ToString());
				e.Handled = handled;
			};
			GotFocus += delegate { owner.Raise(this, "gotfocus"); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedListBox : ListBox, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedListBox(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
			SelectedIndexChanged += delegate { owner.RaiseSelection(this, SelectedIndex, Items); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedCombo : ComboBox, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedCombo(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
			SelectedIndexChanged += delegate { owner.RaiseSelection(this, SelectedIndex, Items); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedCheckBox : CheckBox, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedCheckBox(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
			Click += delegate { owner.Raise(this, "click"); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedPanel : Panel, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedPanel(b4p app, string name, Control parent, int left, int top, int width, int height, string text)
		{
			owner = app.CEnhancedObject.Place(this, name, parent, left, top, width, height, text);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	// A menu of a form's menu bar, or an item of another menu; "-" is a separator.
	public class CEnhancedMenu : MenuItem, IEnhancedControl
	{
		private readonly CEnhancedObject owner;

		public CEnhancedMenu(b4p app, string name, object parent, string text)
			: base(text)
		{
			owner = app.CEnhancedObject;
			Name = name;
			Form form = parent as Form;
			if (form != null)
			{
				if (form.Menu == null)
					form.Menu = new MainMenu();
				form.Menu.MenuItems.Add(this);
			}
			else
				((MenuItem)parent).MenuItems.Add(this);
			owner.Register(this, name);
			Click += delegate { owner.Raise(this, "click"); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, Name, eventName, subName);
		}
	}

	public class CEnhancedTimer : System.Windows.Forms.Timer, IEnhancedControl
	{
		private readonly CEnhancedObject owner;
		private readonly string name;

		public CEnhancedTimer(b4p app, string name, int interval)
		{
			owner = app.CEnhancedObject;
			this.name = name;
			Interval = interval;
			owner.Register(this, name);
			Tick += delegate { owner.Raise(this, "tick"); };
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			owner.AddRunTimeEvent(this, name, eventName, subName);
		}
	}
}

namespace Dbasic
{
	using Dbasic.EnhancedControls;

	public interface IStream
	{
		void Close();
	}

	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding)
			: base(Other.Local(path), encoding)
		{
		}
	}

	public class CStreamWriter : StreamWriter, IStream
	{
		public CStreamWriter(string path, bool append, Encoding encoding)
			: base(Other.Local(path), append, encoding)
		{
		}
	}

	// Compares list items by their numeric value.
	public class CCompareNumbers : IComparer
	{
		public int Compare(object x, object y)
		{
			return double.Parse(x.ToString(), CultureInfo.InvariantCulture).CompareTo(double.Parse(y.ToString(), CultureInfo.InvariantCulture));
		}
	}

	public class Other
	{
		private readonly b4p app;

		public Other(b4p app)
		{
			this.app = app;
		}

		// The code writes paths with backslashes; on this system they become the local separator.
		internal static string Local(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		public string SubString(string text, int start, int count)
		{
			return text.Substring(start, count);
		}

		public int FileSearch(string listName, string folder, string pattern)
		{
			return AddToList(listName, Directory.GetFiles(Local(folder), pattern));
		}

		public int DirSearch(string listName, string folder, string pattern)
		{
			return AddToList(listName, Directory.GetDirectories(Local(folder), pattern));
		}

		private int AddToList(string listName, string[] paths)
		{
			((ArrayList)app.htControls[listName]).AddRange(paths);
			return paths.Length;
		}

		public IComparer GetComparar(int kind)
		{
			if (kind == 0)
				return app.caseCompare;
			return kind == 1 ? (IComparer)app.caseNotCompare : app.numbersCompare;
		}

		public Bitmap GetBitmapFromString(string file)
		{
			return new Bitmap(Path.Combine(app.b4pdir, Local(file)));
		}

		// Starts the program without waiting; a program that is not there is looked up by its file
		// name on the PATH. Paths in the arguments get the local separator too.
		public void Shell(string program, string args)
		{
			string file = Local(program);
			if (!File.Exists(file))
			{
				string name = Path.GetFileName(file);
				file = null;
				foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
					if (folder != "" && File.Exists(Path.Combine(folder, name)))
					{
						file = Path.Combine(folder, name);
						break;
					}
				if (file == null)
					throw new FileNotFoundException("Program not found: " + program);
			}
			ProcessStartInfo start = new ProcessStartInfo(file, Local(args));
			start.UseShellExecute = false;
			start.WorkingDirectory = app.b4pdir;
			Process.Start(start);
		}

		public long DateTimeParse(string text, string format)
		{
			return DateTime.ParseExact(text, format, app.cul).Ticks;
		}

		public string GetStringFromObject(object o)
		{
			return o == null ? "" : o.ToString();
		}

		// The names, without "_", of the controls on the form ("" = on all forms).
		public string[] GetControls(string form)
		{
			ArrayList names = new ArrayList();
			foreach (DictionaryEntry entry in app.htControls)
			{
				Control c = entry.Value as Control;
				if (c != null && !(c is Form) && (form == "" || c.FindForm() != null && c.FindForm().Name == "_" + form.ToLowerInvariant()))
					names.Add(((string)entry.Key).Substring(1));
			}
			return (string[])names.ToArray(typeof(string));
		}

		public string ControlType(string name)
		{
			object c = app.htControls["_" + name.ToLowerInvariant()];
			if (c is CEnhancedImageButton) return "ImageButton";
			if (c is CEnhancedButton) return "Button";
			if (c is CEnhancedTextBox) return "TextBox";
			if (c is CEnhancedLabel) return "Label";
			if (c is CEnhancedCombo) return "ComboBox";
			if (c is CEnhancedListBox) return "ListBox";
			if (c is CEnhancedCheckBox) return "CheckBox";
			if (c is CEnhancedPanel) return "Panel";
			if (c is CEnhancedForm) return "Form";
			if (c is CEnhancedMenu) return "Menu";
			if (c is CEnhancedTimer) return "Timer";
			return c == null ? "" : c.GetType().Name;
		}
	}
}
