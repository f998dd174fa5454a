using System;
using System.IO;
using System.Reflection;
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
			string help = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AndricaHelp.txt");
			Directory.CreateDirectory(dir);
			File.Copy(help, Path.Combine(dir, "AndricaHelp.txt"));
			Directory.SetCurrentDirectory(dir);
		}

		public void Dispose()
		{
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) f.Dispose();
			Global.runFormUp = false;
			Global.helpUp = 0;
			Directory.SetCurrentDirectory(oldDir);
			Directory.Delete(dir, true);
		}

		protected static object Get(object o, string name)
		{
			Type t = o as Type ?? o.GetType();
			return t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
				.GetValue(o is Type ? null : o);
		}

		protected static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
		}

		protected static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
		}
	}
}
