/*
 * Checks the startup form. The title and intro come from the assembly attributes, and each input
 * box is checked against its range, turning bold when valid. Run is enabled only while every box
 * is valid. Default settings refill all five boxes, and Exit, Escape and closing each dispose the
 * form.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
	public class StartupFormTests : InTempFolder
	{
		private static bool RunEnabled(StartupForm sf) { return ((Button) Get(sf, "buttonRun")).Enabled; }

		[Fact]
		public void StartShowsTitleAndAssemblyLines()
		{
			StartupForm sf = new StartupForm();
			sf.Show();
			Assert.Equal("Andrica Conjecture - Startup", sf.Text);
			string intro = Text(sf, "richTextIntro");
			Assert.Contains("Andrica's Conjecture", intro);
			Assert.Contains("Maxima of the Andrica Function", intro);
			Assert.Contains("C# Version 1.0.0.0", intro);
			Assert.Contains("Copyright (C)", intro);
			Assert.Contains("http://www.primes-home.example/", intro);
			// The trademark line comes before the description of the program.
			Assert.True(intro.IndexOf("http://www.primes-home.example/") < intro.IndexOf("This program computes"));
			// pName is the first word of the assembly title.
			Assert.Equal("Andrica", Global.pName);
		}

		[Fact]
		public void EachBoxChecksItsRangeAndDefaultSettingsRestores()
		{
			StartupForm sf = new StartupForm();
			sf.Show();
			// Each case gives a value just out of range, then the nearest valid one. QSize and
			// RSize must be at least 1, JLim at least 2, Cyc from 1 to 1000 and the priority from
			// -2 to 2. Text with surrounding spaces is accepted.
			string[,] cases = {
				{ "textBoxQSize", "0", "1" }, { "textBoxRSize", "0", "1" }, { "textBoxJLim", "1", "2" },
				{ "textBoxCyc", "0", "1" }, { "textBoxCyc", "1001", "1000" },
				{ "textBoxPri", "-3", "-2" }, { "textBoxPri", "3", "2" }, { "textBoxQSize", "x", " 7 " } };
			for (int i = 0; i < cases.GetLength(0); i++)
			{
				TextBox box = Box(sf, cases[i, 0]);
				box.Text = cases[i, 1];
				Assert.False(RunEnabled(sf), cases[i, 0] + " " + cases[i, 1]);
				Assert.False(box.Font.Bold);
				box.Text = cases[i, 2];
				Assert.True(RunEnabled(sf), cases[i, 0] + " " + cases[i, 2]);
				Assert.True(box.Font.Bold);
			}
			// The spaces around " 7 " were trimmed from the box.
			Assert.Equal("7", Box(sf, "textBoxQSize").Text);
			// The last valid priority, 2, is applied as soon as it is typed.
			Assert.Equal(2, Global.pri);
			Assert.Equal(ThreadPriority.Highest, Thread.CurrentThread.Priority);

			Box(sf, "textBoxJLim").Text = "abc";
			// Default settings also clear the invalid JLim and re-enable Run. Its priority of -1
			// gives BelowNormal.
			Click(sf, "buttonDefault");
			Assert.Equal(new[] { "1000000", "500", "105000", "1", "-1" }, new[] {
				Box(sf, "textBoxQSize").Text, Box(sf, "textBoxRSize").Text, Box(sf, "textBoxJLim").Text,
				Box(sf, "textBoxCyc").Text, Box(sf, "textBoxPri").Text });
			Assert.True(RunEnabled(sf));
			Assert.Equal(ThreadPriority.BelowNormal, Thread.CurrentThread.Priority);
		}

		[Fact]
		public void ExitEscapeAndClosingEndTheProgram()
		{
			// Three forms, one for each way to end the program.
			StartupForm exit = new StartupForm(), escape = new StartupForm(), close = new StartupForm();
			exit.Show(); escape.Show(); close.Show();
			Click(exit, "buttonExit");
			Call(escape, "StartupForm_KeyDown", escape, new KeyEventArgs(Keys.Escape));
			close.Close();
			Assert.True(exit.IsDisposed && escape.IsDisposed && close.IsDisposed);
		}
	}
}
