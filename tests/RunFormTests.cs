/*
 * Runs the whole computation through the Run helper, starting from the startup form with small
 * table sizes. Each step reads or writes private RunForm fields by reflection and checks the files
 * it writes: results in AndricaRFile.txt, state in AndricaSnapS.txt, their one-deep backups, and
 * AndricaRFile.Too when the run ends through the too-large path. Other steps cover restoring a
 * snapshot, pausing, quitting with confirmation and the priority menu, answering each message box
 * as a user would.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
	public class RunFormTests : InTempFolder
	{
		/// <summary>
		/// Growth of pi between two steps shows that the run is still computing.
		/// </summary>
		private static double Pi(RunForm rf) { return (double) Get(rf, "pi"); }

		[Fact]
		public void RunComputesAndShowsStatus()
		{
			StartupForm sf = Startup();
			string status = null, output = null;
			// The first step waits until the status line has been filled in before the second one
			// captures it.
			Run(sf, rf => Text(rf, "labelStatus").Contains("Max prime tested"),
				Do(rf => { status = Text(rf, "labelStatus"); output = Output(rf); }));
			Assert.Contains("Prime no. table length = ", status);
			Assert.Contains(" of 1000\nCurrent results array index = ", status);
			// The startup box keeps its default priority of -1, which the run reports as
			// BelowNormal.
			Assert.Contains("Priority is BelowNormal\nCurrent array index: ", output);
			Assert.True(sf.Visible);
			// After the run ends, the startup form is shown again and the run flag is cleared.
			Assert.False(Global.runFormUp);
		}

		[Fact]
		public void RunSavesResultsAndSnapShotEveryHour()
		{
			// Setting timeS to -3601 makes more than an hour seem to have passed, so the run saves
			// both files by itself.
			Run(Startup(), Do(rf => Set(rf, "timeS", -3601)),
				rf => File.Exists("AndricaRFile.txt") && File.Exists("AndricaSnapS.txt"));
		}

		[Fact]
		public void WriteResultsWritesTableAndKeepsOneBackup()
		{
			string first = null;
			// The second write, from the menu, moves the first file to AndricaRfile.Bak (with a
			// lowercase f) before writing anew.
			Run(Startup(), Do(rf => Click(rf, "buttonWriteResults")),
				rf => File.Exists("AndricaRFile.txt"),
				Do(rf => { first = File.ReadAllText("AndricaRFile.txt"); Click(rf, "menuWriteResults"); }),
				rf => File.Exists("AndricaRfile.Bak"));
			Assert.Equal(first, File.ReadAllText("AndricaRfile.Bak"));
			string[] lines = File.ReadAllLines("AndricaRFile.txt");
			Assert.Equal("Andrica's Conjecture", lines[1]);
			// Table rows start two lines below the A084974 header.
			int head = Array.FindIndex(lines, l => l.Contains("SEQUENCE: A084974"));
			string[][] rows = lines.Skip(head + 2).Take(4)
				.Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
			// Column 1 is a prime and column 2 is the next prime, for example 7 and 11.
			Assert.Equal(new[] { "7", "113", "1327", "1669" }, rows.Select(r => r[1]));
			Assert.Equal(new[] { "11", "127", "1361", "1693" }, rows.Select(r => r[2]));
			// Column 5 is the position of the smaller prime: 7 is the 4th prime and 113 the 30th.
			Assert.Equal(new[] { "4", "30", "217", "263" }, rows.Select(r => r[5]));
			// Column 3 is √11 − √7 = 4 / (√11 + √7) ≈ 0.670873, the largest value.
			Assert.StartsWith("670873", rows[0][3]);
			Assert.Contains("End of table!", lines);
		}

		[Fact]
		public void WriteSnapShotWritesStateAndKeepsOneBackup()
		{
			Run(Startup(), Do(rf => Click(rf, "buttonWriteSnapShot")),
				rf => File.Exists("AndricaSnapS.txt"),
				Do(rf => Click(rf, "menuWriteSnapShot")),
				rf => File.Exists("AndricaSnapS.Bak"));
			string[] lines = File.ReadAllLines("AndricaSnapS.txt");
			Assert.Equal("Andrica SnapShot: pi; p2; d2; startI; prCnt; mC; f2[0]; ", lines[4]);
			// "ai N" gives the row count. Each row then starts with its index, p, the next prime
			// and the value.
			Assert.StartsWith("ai ", lines[8]);
			Assert.StartsWith("1 7 11 0.67087347929", lines[9]);
			Assert.Contains("NPrime Function SnapShot: ij; ik; inc; j; nj; ni; njD", lines);
			Assert.Equal("End of File AndricaSnapS.txt  (qSize = 1000 )", lines.Last());
		}

		[Fact]
		public void WriteAllWritesBoth()
		{
			Run(Startup(), Do(rf => Click(rf, "menuWriteAll")),
				rf => File.Exists("AndricaRFile.txt") && File.Exists("AndricaSnapS.txt"));
		}

		[Fact]
		public void ReadSnapShotRestoresRowsAndElapsedTimeAndGoesOn()
		{
			string[] saved = null;
			double restoredPi = 0;
			// jLim 2 makes each batch two primes, so a single batch can be seen after the second
			// pause.
			Run(Startup(jLim: "2"), Do(rf => Click(rf, "buttonWriteSnapShot")),
				rf => File.Exists("AndricaSnapS.txt"),
				Do(rf =>
				{
					saved = File.ReadAllLines("AndricaSnapS.txt");
					saved[7] = " 3725";
					File.WriteAllLines("AndricaSnapS.txt", saved);
					Click(rf, "buttonReadSnapShot");
					Click(rf, "buttonPause");
				}),
				rf =>
				{
					// The pause comes right after the read, so the state is the file's.
					if (!Answer(DialogResult.OK)) return false;
					string[] state = saved[5].Trim().Split(' ');
					restoredPi = Pi(rf);
					Assert.Equal(double.Parse(state[0]), restoredPi);
					Assert.Equal(double.Parse(state[1]), (double) Get(rf, "p2"));
					// The count follows the three characters "ai ".
					int ai = int.Parse(saved[8].Substring(3));
					Assert.Equal(ai, (int) Get(rf, "ai"));
					for (int i = 1; i <= ai; i++)
						Assert.Equal(double.Parse(saved[8 + i].Split(' ')[1]), ((double[]) Get(rf, "q1"))[i]);
					Assert.InRange((int) Get(rf, "timeD"), 3725, 3727);
					Assert.Contains("Reading SnapShot File: AndricaSnapS.txt", Output(rf));
					// The status line after the pause asks for one more, so the run stops again
					// after one batch of two primes.
					Label status = (Label) Get(rf, "labelStatus");
					status.Text = "";
					status.TextChanged += delegate { Set(rf, "flagPause", true); };
					return true;
				},
				rf =>
				{
					if (!Answer(DialogResult.OK)) return false;
					// d1 is the first gap after the restored prime p2, to the next prime p1.
					double p = double.Parse(saved[5].Trim().Split(' ')[1]), q = (double) Get(rf, "p1");
					// The value is √p1 − √p2 written as a ratio, matched to 15 decimal places.
					Assert.Equal((q - p) / (Math.Sqrt(q) + Math.Sqrt(p)), (double) Get(rf, "d1"), 15);
					return true;
				},
				rf => Pi(rf) > restoredPi);
		}

		[Fact]
		public void ReadSnapShotWithoutFileSaysExceptionAndGoesOn()
		{
			double before = 0;
			// With no snapshot file, the read prints an exception and clears its flag, and the run
			// goes on computing.
			Run(Startup(), Do(rf => { before = Pi(rf); Click(rf, "menuReadSnapShot"); }),
				rf => Output(rf).Contains("Exception: "),
				rf => Pi(rf) > before && !(bool) Get(rf, "flagReadSnapShot"));
		}

		[Fact]
		public void ReadSnapShotFromOtherPrimesPerCycleStopsTheRun()
		{
			StartupForm sf = Startup();
			// The first run writes a snapshot with jLim 1000, and the same form is then reused
			// with 999.
			Run(sf, Do(rf => Click(rf, "buttonWriteSnapShot")), rf => File.Exists("AndricaSnapS.txt"));
			Box(sf, "textBoxJLim").Text = "999";
			string output = null;
			Run(sf, Do(rf => Click(rf, "buttonReadSnapShot")),
				rf => Output(rf).Contains("Wrong j"),
				Do(rf =>
				{
					output = Output(rf);
					// A disabled Quit shows the run has stopped to wait rather than going on.
					Assert.False(((Button) Get(rf, "buttonQuit")).Enabled);
				}));
			Assert.Contains("<><><><><> SnapShot File Has Wrong j Value <><><><><>", output);
			Assert.Contains("SnapShot j = 1000, Should be 999", output);
			Assert.True(sf.Visible);
		}

		[Fact]
		public void PauseShowsDialogAndOkResumesWithoutThePausedTime()
		{
			int before = 0;
			Run(Startup(), Do(rf => Click(rf, "buttonPause")),
				rf =>
				{
					// The step sleeps 2.1 s after answering. timeD may then rise by at most one
					// second, so that time is not added.
					if (!Answer(DialogResult.OK)) return false;
					before = (int) Get(rf, "timeD");
					Thread.Sleep(2100);
					return true;
				},
				rf => Text(rf, "buttonPause") == "Pause" && ((Button) Get(rf, "buttonWriteResults")).Enabled,
				Do(rf => Assert.InRange((int) Get(rf, "timeD") - before, 0, 1)));
		}

		[Fact]
		public void QuitAndClosingAskAndYesReturnsToStartup()
		{
			StartupForm sf = Startup();
			double before = 0;
			RunForm run = null;
			// Quit opens a modal yes/no box, so it is clicked later. No keeps the run going, and
			// closing the form asks again, where Yes ends the run.
			Run(sf, Later("buttonQuit"),
				rf => Answer(DialogResult.No),
				Do(rf => before = Pi(rf)),
				rf => Pi(rf) > before,
				rf => { run = rf; rf.BeginInvoke((MethodInvoker) rf.Close); return true; },
				rf => Answer(DialogResult.Yes));
			Assert.True(run.IsDisposed);
			Assert.True(sf.Visible);
			Assert.False(Global.runFormUp);
		}

		[Fact]
		public void TestTooLargeWritesTooFileAndSnapShotThenWaits()
		{
			// The test button writes AndricaRFile.Too with a test note plus a snapshot, then waits
			// with Quit disabled. No normal results file is written.
			Run(Startup(), Do(rf => Click(rf, "buttonTestTooLarge")),
				rf => Answer(DialogResult.OK),
				rf => File.Exists("AndricaSnapS.txt") && !((Button) Get(rf, "buttonQuit")).Enabled);
			string too = File.ReadAllText("AndricaRFile.Too");
			Assert.Contains(">>>>>>>>>>>> Numbers got too large! <<<<<<<<<<<<", too);
			Assert.Contains("Not really, This Is Only A Test!", too);
			Assert.False(File.Exists("AndricaRFile.txt"));
		}

		[Fact]
		public void ResultsTableThatOverflowsEndsTheRunThroughTooLarge()
		{
			// A results table of 2 overflows almost at once and takes the same path without the
			// test note.
			Run(Startup(rSize: "2"), rf => Answer(DialogResult.OK), rf => File.Exists("AndricaSnapS.txt"));
			string too = File.ReadAllText("AndricaRFile.Too");
			Assert.Contains("Numbers got too large!", too);
			Assert.DoesNotContain("Only A Test", too);
		}

		[Fact]
		public void PriorityMenuSetsPriorityAndMovesCheckMark()
		{
			Run(Startup(), Do(rf =>
			{
				Click(rf, "menuHighest");
				Assert.Equal(2, Global.pri);
				Assert.Equal(ThreadPriority.Highest, Thread.CurrentThread.Priority);
				Assert.True(((MenuItem) Get(rf, "menuHighest")).Checked);
				Assert.False(((MenuItem) Get(rf, "menuBelowNormal")).Checked);
				Click(rf, "menuLowest");
				Assert.Equal(ThreadPriority.Lowest, Thread.CurrentThread.Priority);
				Assert.False(((MenuItem) Get(rf, "menuHighest")).Checked);
			}));
		}
	}
}
