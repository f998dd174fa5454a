using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyNamespace.Tests
{
	// The program keeps its state in statics and writes into the current folder, so every test
	// runs alone in a temporary folder of its own that holds a copy of the help file.
	public abstract class InTempFolder : IDisposable
	{
		private readonly string oldDir = Directory.GetCurrentDirectory();
		protected readonly string dir = Path.Combine(Path.GetTempPath(), "andrica-" + Guid.NewGuid().ToString("N"));

		protected InTempFolder()
		{
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndricaHelp.txt"), Path.Combine(dir, "AndricaHelp.txt"));
			Directory.SetCurrentDirectory(dir);
		}

		public void Dispose()
		{
			foreach (Form f in new ArrayList(Application.OpenForms)) f.Dispose();
			Global.runFormUp = false;
			Global.helpUp = 0;
			Global.SetPriority(0);
			Directory.SetCurrentDirectory(oldDir);
			Directory.Delete(dir, true);
		}

		protected static object Get(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		protected static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
		}

		protected static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
		}

		protected static void Click(object form, string button)
		{
			object c = Get(form, button);
			if (c is MenuItem) ((MenuItem) c).PerformClick();
			else ((Button) c).PerformClick();
		}

		// Clicks on the next turn of the message loop, for a click that opens a modal dialog.
		protected static Func<RunForm, bool> Later(string control)
		{
			return rf => { rf.BeginInvoke((MethodInvoker) delegate { Click(rf, control); }); return true; };
		}

		protected static string Text(object form, string control)
		{
			return ((Control) Get(form, control)).Text;
		}

		// Answers the message box that is up, if any, as a user would.
		protected static bool Answer(DialogResult result)
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
				if (f.GetType().Name.Contains("MessageBox")) { f.DialogResult = result; return true; }
			return false;
		}

		protected static TextBox Box(StartupForm sf, string name)
		{
			return (TextBox) Get(sf, name);
		}

		protected static StartupForm Startup(string qSize = "1000", string rSize = "100", string jLim = "1000", string cyc = "1")
		{
			StartupForm sf = new StartupForm();
			sf.Show();
			Box(sf, "textBoxQSize").Text = qSize;
			Box(sf, "textBoxRSize").Text = rSize;
			Box(sf, "textBoxJLim").Text = jLim;
			Box(sf, "textBoxCyc").Text = cyc;
			return sf;
		}

		// Clicks Run as a user would and drives the run from a timer: one step a tick, each given
		// the run form; a step that returns false is tried again on the next tick. After the last
		// step, or a failed one, a message box still up is answered OK and the quit flag is set in
		// place of the yes/no answer, so the run ends; a failure is thrown again here.
		protected static void Run(StartupForm sf, params Func<RunForm, bool>[] steps)
		{
			int n = 0, ticks = 0;
			Exception failure = null;
			Timer timer = new Timer();
			timer.Interval = 30;
			timer.Tick += delegate
			{
				RunForm rf = Global.objRunForm;
				try
				{
					if (failure == null && n < steps.Length)
					{
						if (++ticks > 1000) throw new TimeoutException("step " + n + " never done");
						if (steps[n](rf)) n++;
					}
					else if (!rf.IsDisposed)
					{
						Answer(DialogResult.OK);
						Set(rf, "flagQuit", true);
					}
				}
				catch (Exception e)
				{
					failure = failure ?? e;
				}
			};
			timer.Start();
			Click(sf, "buttonRun");
			timer.Dispose();
			if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
		}

		protected static Func<RunForm, bool> Do(Action<RunForm> act)
		{
			return rf => { act(rf); return true; };
		}

		protected static string Output(RunForm rf)
		{
			return Text(rf, "richTextOut");
		}
	}
}
