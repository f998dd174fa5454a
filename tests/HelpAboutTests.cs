/*
 * Drives the help and about windows the way a user would. Help windows are opened from the run
 * form's menu or by F1, and Global.helpUp counts the open ones. Printing is exercised through a
 * preview controller, so no printer is needed. The about dialog is modal, so it is clicked on a
 * later turn of the message loop and then polled for.
 */
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
	public class HelpAboutTests : InTempFolder
	{
		/// <summary>
		/// Only undisposed forms are counted, so a help window that has just been closed drops out.
		/// </summary>
		private static HelpForm[] HelpForms()
		{
			return Application.OpenForms.OfType<HelpForm>().Where(f => !f.IsDisposed).ToArray();
		}

		private static HelpForm OpenHelp()
		{
			// The assembly title is read first because its first word names the help file that the
			// form loads.
			Global.GetAssemblyAttributes();
			HelpForm hf = new HelpForm();
			hf.Show();
			hf.Help();
			return hf;
		}

		[Fact]
		public void HelpShowsHelpFileAtMostThreeAndClosesWhenTheRunEnds()
		{
			Run(Startup(), Do(rf =>
			{
				Click(rf, "menuHelpForm");
				HelpForm hf = HelpForms().Single();
				Assert.Equal("Andrica Conjecture - Help", hf.Text);
				Assert.Contains("STARTUP WINDOW", Text(hf, "richTextOut"));
				Assert.DoesNotContain("Exception", Text(hf, "richTextOut"));
				// F1 in the run form's output box is a third way to ask for help.
				Call(rf, "richTextOut_KeyDown", rf, new KeyEventArgs(Keys.F1));
				Click(rf, "menuHelpForm");
				Click(rf, "menuHelpForm");
				// Four requests opened only three windows, so the fourth was refused.
				Assert.Equal(3, HelpForms().Length);
				Assert.Equal(3, Global.helpUp);
				// The width is changed before closing so that the window opened next can be
				// checked for having taken it over.
				hf.Width = 500;
				Call(hf, "richTextOut_KeyDown", hf, new KeyEventArgs(Keys.Escape));
				Assert.True(hf.IsDisposed);
				Assert.Equal(2, Global.helpUp);
				Click(rf, "menuHelpForm");
				Assert.Contains(HelpForms(), f => f.Width == 500);
				Click(HelpForms()[0], "menuExit");
				// Reopening brought the count back to 3, and Exit on one window lowers it to 2.
				Assert.Equal(2, Global.helpUp);
			}));
			// The remaining help windows close after the run ends, so messages are pumped for up
			// to 100 × 20 ms while waiting.
			for (int i = 0; i < 100 && HelpForms().Length > 0; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Assert.Empty(HelpForms());
			Assert.Equal(0, Global.helpUp);
		}

		[Fact]
		public void MissingHelpFileIsReportedInTheWindow()
		{
			File.Delete("AndricaHelp.txt");
			HelpForm hf = OpenHelp();
			// The read error is written into the help text rather than thrown.
			Assert.Contains("Reading Help File: AndricaHelp.txt\nException: ", Text(hf, "richTextOut"));
		}

		[Fact]
		public void PrintingPagesTheHelpTextAndStartsOverForTheNextJob()
		{
			HelpForm hf = OpenHelp();
			PrintDocument doc = (PrintDocument) Get(hf, "printDocumentHelp");
			// A bottom margin of 800 leaves little room on each page, so the help text needs more
			// than one page.
			doc.DefaultPageSettings.Margins = new Margins(100, 100, 100, 800);
			// The print handler reads its lines from stringReader, so the test supplies one over
			// the displayed text.
			Set(hf, "stringReader", new StringReader(Text(hf, "richTextOut")));
			PreviewPrintController preview = new PreviewPrintController();
			doc.PrintController = preview;
			doc.Print();
			int pages = preview.GetPreviewPageInfo().Length;
			Assert.True(pages > 1);
			// A second job gives the same page count, so printing starts from the top again
			// instead of resuming where the reader stopped.
			doc.Print();
			Assert.Equal(pages, preview.GetPreviewPageInfo().Length);
		}

		[Fact]
		public void AboutShowsTheFiveLinesAndTheLink()
		{
			AboutForm about = null;
			Run(Startup(), Later("menuAbout"),
				rf =>
				{
					about = Application.OpenForms.OfType<AboutForm>().FirstOrDefault();
					if (about == null) return false;
					Assert.Equal("Andrica Conjecture - About", about.Text);
					Assert.Equal(new[] { "Andrica's Conjecture", Global.description, "C# Version 1.0.0.0",
						Global.copyright, "user@mail.example  http://www.primes-home.example/" },
						Text(about, "labelAbout").Split('\n'));
					Assert.Equal("http://downloads.example/PrimeSR/", Text(about, "linkLabelAbout"));
					Click(about, "buttonAboutOK");
					return true;
				});
			Assert.False(about.Visible);
		}
	}
}
