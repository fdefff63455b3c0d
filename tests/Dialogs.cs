using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RegisterZALVAVIA.Tests
{
	// Answers the program's windows in the order they come up, from a WinForms timer on the
	// test's own thread, and notes each one's caption and message; a window that no step is
	// left for is cancelled, and one left open for 20 seconds is closed, so that no test hangs
	// on a modal dialog.
	public class Dialogs : IDisposable
	{
		public readonly List<string> Seen = new List<string>();
		readonly Queue<Action<Form>> steps;
		readonly Timer timer = new Timer { Interval = 100 };
		Form last;
		DateTime shown;

		public Dialogs(params Action<Form>[] steps)
		{
			this.steps = new Queue<Action<Form>>(steps);
			timer.Tick += Tick;
			timer.Start();
		}

		void Tick(object sender, EventArgs e)
		{
			Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
			if (top != null && top == last && DateTime.Now - shown > TimeSpan.FromSeconds(20))
				top.Close();
			if (top == null || top == last)
				return;
			last = top;
			shown = DateTime.Now;
			FieldInfo message = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			Seen.Add(top.Text + "\n" + (message == null ? "" : message.GetValue(top)));
			top.BeginInvoke(steps.Count > 0 ? steps.Dequeue() : Click("Cancel", "No", "OK"), top);
		}

		public static Action<Form> Click(params string[] texts)
		{
			return f => {
				Button button = f.Controls.OfType<Button>().FirstOrDefault(b => texts.Contains(b.Text.Replace("&", "")));
				if (button == null)
					f.Close();
				else
					button.PerformClick();
			};
		}

		public static Control Find(Form form, string name)
		{
			return form.Controls.Find(name, true)[0];
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}

	// A product key of the test's own under HKEY_CURRENT_USER, as the product's installer leaves it.
	// Its path ends in a backslash as Main makes it, so that Mono's registry hands the test and the
	// program the same key in memory.
	public abstract class ProductKey : IDisposable
	{
		protected readonly string Path = @"Software\RegisterZALVAVIA.Tests." + Guid.NewGuid().ToString("N") + @"\";
		protected readonly RegistryKey Key;

		protected ProductKey()
		{
			Key = Registry.CurrentUser.CreateSubKey(Path);
		}

		protected static void RunMain(params string[] args)
		{
			typeof(RegForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
		}

		protected object Value(string name)
		{
			return Registry.CurrentUser.OpenSubKey(Path).GetValue(name);
		}

		public void Dispose()
		{
			Key.Close();
			Registry.CurrentUser.DeleteSubKeyTree(Path);
		}
	}
}
