/*
 * Shows a read-only help window that loads a text file named from the assembly title, indents each
 * line, and can print or preview that text page by page. Global.helpUp counts open help windows,
 * capped at three, and is decremented when a window leaves through Exit, Escape or the close box,
 * or through a timer that closes it once Global.runFormUp is false. The window size is taken from
 * RunForm.helpWidth and helpHeight when shown and written back on dispose, so the next help window
 * opens at the last size. Printing shares one StringReader between the menu handlers and the page
 * handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
	public class HelpForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenuHelp;
        private System.Windows.Forms.RichTextBox richTextOut;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuFile;
        private System.Windows.Forms.MenuItem menuPrintSetup;
        private System.Windows.Forms.PrintDialog printDialogHelp;
        private System.Drawing.Printing.PrintDocument printDocumentHelp;
        private System.Windows.Forms.MenuItem menuPrint;
    	private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuPrintPreview;
		/// <summary>
		/// The print menu handlers rewind this to the start of the help text; PrintPage reads from
		/// it across successive pages, so it keeps its position between pages.
		/// </summary>
		private System.IO.StringReader stringReader;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
		private readonly System.Windows.Forms.RichTextBox helpTextOut;
		private string       HelpFile;
		private System.Windows.Forms.Timer timerHelp;
		private System.ComponentModel.IContainer components;

		public HelpForm()
		{
			InitializeComponent();
			// The readonly alias can only be bound here, after InitializeComponent has created the
			// text box.
			helpTextOut    = richTextOut;
			helpTextOut.Clear();
		}
		protected override void Dispose(bool disposing)
		{
			// The size is saved before disposal so that Help on a later form can restore it.
			RunForm.helpWidth  = this.Width;
			RunForm.helpHeight = this.Height;
			
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
			this.mainMenuHelp = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuPrintSetup = new System.Windows.Forms.MenuItem();
			this.menuPrint = new System.Windows.Forms.MenuItem();
			this.menuPrintPreview = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.richTextOut = new System.Windows.Forms.RichTextBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.printDialogHelp = new System.Windows.Forms.PrintDialog();
			this.printDocumentHelp = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.timerHelp = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			this.mainMenuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuFile});
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuPrintSetup,
																					 this.menuPrint,
																					 this.menuPrintPreview,
																					 this.menuItem4,
																					 this.menuExit});
			this.menuFile.Text = "&File";
			this.menuPrintSetup.Index = 0;
			this.menuPrintSetup.Text = "P&rint Setup";
			this.menuPrintSetup.Click += new System.EventHandler(this.menuPrintSetup_Click);
			this.menuPrint.Index = 1;
			this.menuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuPrint.Text = "&Print...";
			this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
			this.menuPrintPreview.Index = 2;
			this.menuPrintPreview.Text = "Print Pre&view";
			this.menuPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "-";
			this.menuExit.Index = 4;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			this.richTextOut.BackColor = System.Drawing.SystemColors.Window;
			this.richTextOut.Font = new System.Drawing.Font("Courier New", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextOut.Location = new System.Drawing.Point(0, 35);
			this.richTextOut.Name = "richTextOut";
			this.richTextOut.ReadOnly = true;
			this.richTextOut.Size = new System.Drawing.Size(696, 428);
			this.richTextOut.TabIndex = 0;
			this.richTextOut.Text = "";
			this.richTextOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextOut_KeyDown);
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(64, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(416, 23);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "<App.Title> Help Form";
			this.printDocumentHelp.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocumentHelp_PrintPage);
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(792, 677);
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.MaximizeBox = false;
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.Visible = false;
			this.timerHelp.Enabled = true;
			this.timerHelp.Interval = 500;
			this.timerHelp.Tick += new System.EventHandler(this.timerHelp_Tick);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(690, 409);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.richTextOut);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenuHelp;
			this.Name = "HelpForm";
			this.Text = "<App.Title> - Help";
			this.Resize += new System.EventHandler(this.HelpForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.HelpForm_Closing);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Call after construction. When three windows are already counted, the form disposes
		/// itself and returns without incrementing the count.
		/// </summary>
		public void Help()
		{
			if(Global.helpUp >= 3)
			{
				this.Dispose(true);
				return;
			}
			
			Global.helpUp++;
			this.Cursor     = Cursors.Arrow;
			this.Text       = Global.title + " - Help";
			labelTitle.Text = Global.title + " Help";
			// The name is the first word of the assembly title plus "Help.txt", resolved against
			// the current directory. For example, pName "Andrica" gives "AndricaHelp.txt".
			HelpFile        = Global.pName + "Help.txt";
			ReadHelp();
			helpTextOut.Select(0,0);
			helpTextOut.Focus();
			this.Width  = RunForm.helpWidth;
			this.Height = RunForm.helpHeight;
		}
		
		/// <summary>
		/// Reads the file line by line, indenting each line by two spaces. If opening or reading
		/// fails, the exception message is appended instead, and the finally block closes any
		/// reader that was opened.
		/// </summary>
		private void ReadHelp()
		{
			System.IO.StreamReader readFile = null;
			try
			{
				helpTextOut.Text = "";
				this.PLn("");
				this.PLn("Reading Help File: " + HelpFile);
				readFile = new StreamReader(HelpFile);
				// Clearing again once the file has opened means the "Reading Help File" header
				// stays visible only when opening fails.
				helpTextOut.Text = "";
				string line;
				line = readFile.ReadLine();
				while (line != null)
				{
					this.PLn("  " + line);
					line = readFile.ReadLine();
				}
				helpTextOut.Select(0,0);
			}
			catch(Exception e)
			{
				this.PLn("Exception: " + e.Message);
			}
			finally
			{
				if(readFile != null)readFile.Close();
			}
		}
		
		/// <summary>
		/// Rewinding the reader first makes each print start at the first line, even after an
		/// earlier print or preview.
		/// </summary>
		private void menuPrint_Click(object sender, System.EventArgs e)
		{
			string st = helpTextOut.Text;
			stringReader = new StringReader(st);
			printDialogHelp.Document = printDocumentHelp;
			if(printDialogHelp.ShowDialog() == DialogResult.OK ) 
				printDocumentHelp.Print(); 
		}
		private void Prn(string st)
		{
			helpTextOut.AppendText(st);
		}
		private void PLn(string st)
		{
			this.Prn(st + "\n");
		}
				private void menuExit_Click(object sender, System.EventArgs e)
		{
			Global.helpUp--;
			this.Dispose(true);
		}
		private void menuPrintSetup_Click(object sender, System.EventArgs e)
		{
			printDialogHelp.Document = printDocumentHelp;
			printDialogHelp.ShowDialog();
		}
		/// <summary>
		/// The text box fills the area below the title label with a 5-pixel gap and a 1-pixel
		/// border. For example, a label at Top 8 with Height 23 gives start 36.
		/// </summary>
		private void HelpForm_Resize(object sender, System.EventArgs e)
		{
			int    start  = labelTitle.Top + labelTitle.Height + 5;
			richTextOut.SetBounds(1, start, this.ClientRectangle.Width-2, 
				this.ClientRectangle.Height-start-1);
		}
		
		/// <summary>
		/// Draws lines from the shared reader, placing each one at topMargin plus count times the
		/// font height, until the page's line capacity is used or the text ends.
		/// </summary>
		private void printDocumentHelp_PrintPage(object sender, 
			System.Drawing.Printing.PrintPageEventArgs ev)
		{ 
			float  linesPerPage = 0;
			float  yPos         = 0;
			int    count        = 0;
			float  leftMargin   = ev.MarginBounds.Left;
			float  topMargin    = ev.MarginBounds.Top;
			string line         = null;
			Font   printFont    = helpTextOut.Font;
			SolidBrush myBrush  = new SolidBrush(Color.Black);
 
			// Calculate the number of lines per page.
			linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
 
			// Print each line of the file.
			while (count < linesPerPage && (line = stringReader.ReadLine()) != null) 
			{
				yPos = topMargin + count * printFont.GetHeight(ev.Graphics);
				ev.Graphics.DrawString(line, printFont, myBrush, leftMargin, yPos, 
						new StringFormat());
				count++;
			}
 
			// If the loop stopped on the page limit, line still holds text and another page is
			// requested. At the end of the text the reader is rewound, so a later pass, such as
			// printing from the preview dialog, starts from the top.
			if(line != null) ev.HasMorePages = true; 
			else 
			{
				ev.HasMorePages = false;
				string st = helpTextOut.Text; 
				stringReader  = new StringReader(st);
			}
			// A brush is created on every page, so it is released on every page.
			myBrush.Dispose(); 
		}
		
		private void menuPrintPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				string st = helpTextOut.Text;
				stringReader = new StringReader(st);
				printPreviewDialog.Document = printDocumentHelp;      
				printPreviewDialog.FormBorderStyle = FormBorderStyle.Fixed3D;   
				printPreviewDialog.ShowDialog();      
			} 
			catch (Exception exp) 
			{
				// Preview errors go to the console, not to the user.
				Console.WriteLine(exp.Message);
			}
		}
		
		private void richTextOut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				Global.helpUp--;
				this.Dispose(true);
			}
		}

		/// <summary>
		/// Fires every 500 ms and closes this window once the run form is reported gone.
		/// </summary>
		private void timerHelp_Tick(object sender, System.EventArgs e)
		{
			if(Global.runFormUp == false)
			{
				Global.helpUp--;
				this.Dispose(true);
			}
		}

		/// <summary>
		/// Catches closing through the window's close box as well.
		/// </summary>
		private void HelpForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Global.helpUp--;
		}

	}
}
