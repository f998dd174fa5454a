/*
 * Runs a long prime-gap search inside a Windows Forms window. Run takes batches of primes from
 * NPrimes and computes sqrt(p2) − sqrt(p1) for each consecutive pair. It keeps a non-increasing
 * stack of these values, with their primes, times and counts, in the parallel arrays q1, q2, f2,
 * ti and mi. Buttons and menu items only raise flags. After each batch, Run checks them in a fixed
 * order: read snapshot, write results, write snapshot, pause, quit. WriteSnapShot saves the stack,
 * counters, elapsed time and NPrimes state to a text file, which ReadSnapShot parses back line by
 * line in the same order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MyNamespace
{
	/// <summary>
	/// Summary description for RunForm.
	/// </summary>
	public class RunForm : System.Windows.Forms.Form
	{
		public static int helpHeight = 520;
		public static int helpWidth = 702;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuReadSnapShot;
		private System.Windows.Forms.MenuItem menuWriteSnapShot;
		private System.Windows.Forms.MenuItem menuWriteResults;
		private System.Windows.Forms.MenuItem menuTestTooLarge;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuPause;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.MainMenu mainMenuRun;
		private System.Windows.Forms.Timer timerRun;
		private System.Windows.Forms.Button buttonReadSnapShot;
		private System.Windows.Forms.Button buttonWriteResults;
		private System.Windows.Forms.Button buttonPause;
		private System.Windows.Forms.Button buttonWriteSnapShot;
		private System.Windows.Forms.Button buttonTestTooLarge;
		private System.Windows.Forms.Button buttonQuit;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuHelpForm;
		private System.Windows.Forms.MenuItem menuWriteAll;
		private System.Windows.Forms.MenuItem menuPriority;
		private System.Windows.Forms.MenuItem menuHighest;
		private System.Windows.Forms.MenuItem menuAboveNormal;
		private System.Windows.Forms.MenuItem menuNormal;
		private System.Windows.Forms.MenuItem menuBelowNormal;
		private System.Windows.Forms.MenuItem menuLowest;
		private System.Windows.Forms.RichTextBox richTextOut;

		private StartupForm objStartupForm;

		/// <summary>
		/// Publishes the output box and the form through Global, so Global's print helpers and
		/// other forms can reach them.
		/// </summary>
		public RunForm()
		{
			InitializeComponent();
			Global.runTextOut = richTextOut;
			Global.runTextOut.Clear();
			Global.objRunForm = this;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunForm));
			this.mainMenuRun = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuReadSnapShot = new System.Windows.Forms.MenuItem();
			this.menuWriteAll = new System.Windows.Forms.MenuItem();
			this.menuWriteSnapShot = new System.Windows.Forms.MenuItem();
			this.menuWriteResults = new System.Windows.Forms.MenuItem();
			this.menuTestTooLarge = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuPause = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuPriority = new System.Windows.Forms.MenuItem();
			this.menuHighest = new System.Windows.Forms.MenuItem();
			this.menuAboveNormal = new System.Windows.Forms.MenuItem();
			this.menuNormal = new System.Windows.Forms.MenuItem();
			this.menuBelowNormal = new System.Windows.Forms.MenuItem();
			this.menuLowest = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpForm = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.richTextOut = new System.Windows.Forms.RichTextBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.timerRun = new System.Windows.Forms.Timer(components);
			this.buttonReadSnapShot = new System.Windows.Forms.Button();
			this.buttonWriteResults = new System.Windows.Forms.Button();
			this.buttonPause = new System.Windows.Forms.Button();
			this.buttonWriteSnapShot = new System.Windows.Forms.Button();
			this.buttonTestTooLarge = new System.Windows.Forms.Button();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mainMenuRun
			// 
			this.mainMenuRun.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuFile,
																						this.menuPriority,
																						this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.menuReadSnapShot,
																					this.menuWriteAll,
																					this.menuWriteSnapShot,
																					this.menuWriteResults,
																					this.menuTestTooLarge,
																					this.menuItem5,
																					this.menuPause,
																					this.menuExit});
			this.menuFile.Text = "&File";
			// 
			// menuReadSnapShot
			// 
			this.menuReadSnapShot.Index = 0;
			this.menuReadSnapShot.Text = "&Read SnapShot";
			this.menuReadSnapShot.Click += new System.EventHandler(this.menuReadSnapShot_Click);
			// 
			// menuWriteAll
			// 
			this.menuWriteAll.Index = 1;
			this.menuWriteAll.Text = "Write &All";
			this.menuWriteAll.Click += new System.EventHandler(this.menuWriteAll_Click);
			// 
			// menuWriteSnapShot
			// 
			this.menuWriteSnapShot.Index = 2;
			this.menuWriteSnapShot.Text = "&Write SnapShot";
			this.menuWriteSnapShot.Click += new System.EventHandler(this.menuWriteSnapShot_Click);
			// 
			// menuWriteResults
			// 
			this.menuWriteResults.Index = 3;
			this.menuWriteResults.Text = "Write R&esults";
			this.menuWriteResults.Click += new System.EventHandler(this.menuWriteResults_Click);
			// 
			// menuTestTooLarge
			// 
			this.menuTestTooLarge.Index = 4;
			this.menuTestTooLarge.Text = "Test \'&Too Large\'";
			this.menuTestTooLarge.Click += new System.EventHandler(this.menuTestTooLarge_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 5;
			this.menuItem5.Text = "-";
			// 
			// menuPause
			// 
			this.menuPause.Index = 6;
			this.menuPause.Text = "&Pause";
			this.menuPause.Click += new System.EventHandler(this.menuPause_Click);
			// 
			// menuExit
			// 
			this.menuExit.Index = 7;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuPriority
			// 
			this.menuPriority.Index = 1;
			this.menuPriority.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuHighest,
																					  this.menuAboveNormal,
																					  this.menuNormal,
																					  this.menuBelowNormal,
																					  this.menuLowest});
			this.menuPriority.Text = "Priority";
			// 
			// menuHighest
			// 
			this.menuHighest.Index = 0;
			this.menuHighest.RadioCheck = true;
			this.menuHighest.Text = "Highest";
			this.menuHighest.Click += new System.EventHandler(this.menuHighest_Click);
			// 
			// menuAboveNormal
			// 
			this.menuAboveNormal.Index = 1;
			this.menuAboveNormal.RadioCheck = true;
			this.menuAboveNormal.Text = "AboveNormal";
			this.menuAboveNormal.Click += new System.EventHandler(this.menuAboveNormal_Click);
			// 
			// menuNormal
			// 
			this.menuNormal.Index = 2;
			this.menuNormal.RadioCheck = true;
			this.menuNormal.Text = "Normal";
			this.menuNormal.Click += new System.EventHandler(this.menuNormal_Click);
			// 
			// menuBelowNormal
			// 
			this.menuBelowNormal.Index = 3;
			this.menuBelowNormal.RadioCheck = true;
			this.menuBelowNormal.Text = "BelowNormal";
			this.menuBelowNormal.Click += new System.EventHandler(this.menuBelowNormal_Click);
			// 
			// menuLowest
			// 
			this.menuLowest.Index = 4;
			this.menuLowest.RadioCheck = true;
			this.menuLowest.Text = "Lowest";
			this.menuLowest.Click += new System.EventHandler(this.menuLowest_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 2;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuHelpForm,
																					 this.menuAbout});
			this.menuHelp.Text = "&Help F1";
			// 
			// menuHelpForm
			// 
			this.menuHelpForm.Index = 0;
			this.menuHelpForm.Text = "&Help Form        F1";
			this.menuHelpForm.Click += new System.EventHandler(this.menuHelpForm_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.Index = 1;
			this.menuAbout.Text = "&About...";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// richTextOut
			// 
			this.richTextOut.BackColor = System.Drawing.SystemColors.Window;
			this.richTextOut.Font = new System.Drawing.Font("Courier New", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextOut.Location = new System.Drawing.Point(0, 120);
			this.richTextOut.Name = "richTextOut";
			this.richTextOut.ReadOnly = true;
			this.richTextOut.Size = new System.Drawing.Size(656, 296);
			this.richTextOut.TabIndex = 0;
			this.richTextOut.Text = "";
			this.richTextOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextOut_KeyDown);
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(50, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(594, 40);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Andrica\'s Conjecture";
			// 
			// labelStatus
			// 
			this.labelStatus.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelStatus.Location = new System.Drawing.Point(12, 56);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(361, 56);
			this.labelStatus.TabIndex = 2;
			this.labelStatus.Text = "Status";
			// 
			// timerRun
			// 
			this.timerRun.Enabled = true;
			this.timerRun.Interval = 500;
			this.timerRun.Tick += new System.EventHandler(this.timerRun_Tick);
			// 
			// buttonReadSnapShot
			// 
			this.buttonReadSnapShot.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonReadSnapShot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonReadSnapShot.Location = new System.Drawing.Point(370, 56);
			this.buttonReadSnapShot.Name = "buttonReadSnapShot";
			this.buttonReadSnapShot.Size = new System.Drawing.Size(104, 23);
			this.buttonReadSnapShot.TabIndex = 3;
			this.buttonReadSnapShot.Text = "Read SnapShot";
			this.buttonReadSnapShot.Click += new System.EventHandler(this.buttonReadSnapShot_Click);
			// 
			// buttonWriteResults
			// 
			this.buttonWriteResults.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonWriteResults.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonWriteResults.Location = new System.Drawing.Point(484, 56);
			this.buttonWriteResults.Name = "buttonWriteResults";
			this.buttonWriteResults.Size = new System.Drawing.Size(104, 23);
			this.buttonWriteResults.TabIndex = 4;
			this.buttonWriteResults.Text = "Write Results";
			this.buttonWriteResults.Click += new System.EventHandler(this.buttonWriteResults_Click);
			// 
			// buttonPause
			// 
			this.buttonPause.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonPause.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPause.Location = new System.Drawing.Point(598, 56);
			this.buttonPause.Name = "buttonPause";
			this.buttonPause.Size = new System.Drawing.Size(48, 23);
			this.buttonPause.TabIndex = 5;
			this.buttonPause.Text = "Pause";
			this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
			// 
			// buttonWriteSnapShot
			// 
			this.buttonWriteSnapShot.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonWriteSnapShot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonWriteSnapShot.Location = new System.Drawing.Point(370, 88);
			this.buttonWriteSnapShot.Name = "buttonWriteSnapShot";
			this.buttonWriteSnapShot.Size = new System.Drawing.Size(104, 23);
			this.buttonWriteSnapShot.TabIndex = 6;
			this.buttonWriteSnapShot.Text = "Write SnapShot";
			this.buttonWriteSnapShot.Click += new System.EventHandler(this.buttonWriteSnapShot_Click);
			// 
			// buttonTestTooLarge
			// 
			this.buttonTestTooLarge.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonTestTooLarge.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonTestTooLarge.Location = new System.Drawing.Point(484, 88);
			this.buttonTestTooLarge.Name = "buttonTestTooLarge";
			this.buttonTestTooLarge.Size = new System.Drawing.Size(104, 24);
			this.buttonTestTooLarge.TabIndex = 7;
			this.buttonTestTooLarge.Text = "Test \'Too Large\'";
			this.buttonTestTooLarge.Click += new System.EventHandler(this.buttonTestTooLarge_Click);
			// 
			// buttonQuit
			// 
			this.buttonQuit.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonQuit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonQuit.Location = new System.Drawing.Point(598, 88);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(48, 23);
			this.buttonQuit.TabIndex = 8;
			this.buttonQuit.Text = "Quit";
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// RunForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 414);
			this.Controls.Add(this.buttonQuit);
			this.Controls.Add(this.buttonTestTooLarge);
			this.Controls.Add(this.buttonWriteSnapShot);
			this.Controls.Add(this.buttonPause);
			this.Controls.Add(this.buttonWriteResults);
			this.Controls.Add(this.buttonReadSnapShot);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.richTextOut);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenuRun;
			this.Name = "RunForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DalviVo - Andrica\'s Conjecture - Run";
			this.Resize += new System.EventHandler(this.RunForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.RunForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Click handlers set these flags and Run reads them between batches. The read, write and
		/// pause flags are cleared by the method that acts on them; flagQuit and flagTooLarge are
		/// not cleared here.
		/// </summary>
		private bool flagReadSnapShot;	//	G
		private bool flagWriteSnapShot;	//	G
		private bool flagWriteResults;	//	G
		private bool flagTooLarge;		//	L
		private bool flagPause;			//	G
		private bool flagQuit;			//	G
		private int qSize;				//	G
		private int cyc;				//	L
		private double d1;				//	L
		private double d2;				//	G
		private string sTime;			//	L
		private int ai;					//	G
		private int mC;					//	G
		private double pi;				//	G
		private double p1;				//	L
		private double p2;				//	G
		private int prCnt;				//	G
		private string rFile;			//	G
		private string rFBak;			//	G
		private string rFToo;			//	L
		private int rSize;				//	L
		private string sSFile;			//	G
		private string sSFBak;			//	G
		private int startI;				//	G
		private int time0;				//	G
		private int time1;				//	L
		private int timeD;				//	G
		private int timeP;				//	L
		private int timeS;				//	G
		/// <summary>
		/// Arrays are sized rSize + 1. Index 0 holds only the f2 sentinel, and entries 1..ai hold
		/// the current stack: prime pair, gap value, elapsed-time string and running prime count.
		/// </summary>
		private double[] q1;			//	L
		private double[] q2;			//	L
		private double[] f2;			//	G
		private string[] ti;			//	G
		private double[] mi;			//	G
		private bool flagOnlyATest;		//	G

		//	L = local to method (and thus GC'able)

		private StreamReader readSSFile;
		/// <summary>
		/// Each read or write sets its stream field to null first, so its finally block closes only
		/// a stream that call opened.
		/// </summary>
		private StreamWriter writeSSFile;

		/// <summary>
		/// Never returns during normal running; it loops over batches until a quit or an exception.
		/// Results live in the fields above so the snapshot and results writers can reach them.
		/// </summary>
		public void Run(int iQSize, int iRSize, int iJLim, int iCyc, int iPri,
			StartupForm callerForm)
		{
			int i, j;
			double temp, ttemp;

			try
			{
				// Only one run form may be active. A second call disposes this new form and leaves
				// the running one alone.
				if(Global.runFormUp)
				{
					Dispose(true);
					return;
				}
				Global.runFormUp = true;

				// CheckPriority must follow SetPriority so the radio items match Global.pri.
				Global.SetPriority(iPri);
				CheckPriority();
				cyc = iCyc; rSize = iRSize;
				q1 = new double[rSize + 1];
				q2 = new double[rSize + 1];
				f2 = new double[rSize + 1];
				ti = new string[rSize + 1];
				mi = new double[rSize + 1];

				// Both instances are discarded; the calls are kept only for what the NPrimes
				// constructors do.
				new NPrimes();	//	null constructor
				new NPrimes(iJLim, iQSize); // with parameters constructor
				mC = iJLim;	qSize = iQSize;

				objStartupForm = callerForm;
				this.Cursor = Cursors.Arrow;
				// these is redundant in case of ReadSnapShot
				flagQuit = flagPause =
					flagWriteSnapShot = flagReadSnapShot = 
					flagWriteResults = flagTooLarge = flagOnlyATest = false;
				labelTitle.Text = Global.name1 + "\n" + Global.name2;

				// Each file name starts with Global.pName. The .Bak names receive the previous
				// file when a new one is written.
				rFile = Global.pName + "RFile.txt";
				rFBak = Global.pName + "Rfile.Bak";
				rFToo = Global.pName + "RFile.Too";
				sSFile = Global.pName + "SnapS.txt";
				sSFBak = Global.pName + "SnapS.Bak";

				// output initial values
				startI = 2; p2 = 2.0;
				// temp holds sqrt of the previous prime. d2 = 1.0 and f2[0] = 1.0 form the bottom
				// of the stack, which the pop loop below stops at.
				temp = Math.Sqrt(p2); d2 = 1.0;
				f2[0] = d2;
				ai = 0; pi = 0.0;
				// time0 is the TickCount-based second count at start; timeD is measured from it.
				time0 = Environment.TickCount / 1000;
				Global.PLn("The system was booted-up " + FormatTime(time0) + " ago.");
				timeP = time0; TimeIt();
				timeS = timeD;
				// Sets prCnt high so the first batch prints a status line.
				PrintCurrent();

				while(true)
				{
					// j is shown only in the status text; the loop reads NPrimes.iP[startI..mC].
					j = NPrimes.NPrime(mC, flagOnlyATest);
					// The first batch starts at index 2 with p2 seeded as 2.0. Later batches start
					// at 1, with p2 carried over from the previous batch's last prime.
					for(i = startI; i <= mC; i++)
					{
						pi += 1.0;
						p1 = p2; p2 = NPrimes.iP[i];
						ttemp = temp;
						temp = Math.Sqrt(p2);
						d1 = d2;
						// Equals sqrt(p2) − sqrt(p1), written as a quotient to avoid subtracting
						// two close square roots.
						d2 = (p2 - p1)/(temp + ttemp);
						while(d2 > f2[ai]) ai--;
						// After the pop loop, f2[ai] >= d2, so pushing at ai + 1 keeps f2[0..ai]
						// non-increasing. Example: f2 = [1.0, 0.5, 0.3], ai = 2, d2 = 0.4 pops
						// index 2, stops at 0.5, and the new entry overwrites index 2. Pushing
						// past rSize, or d2 above f2[0], throws IndexOutOfRangeException.
						ai++;
						q1[ai] = p1; q2[ai] = p2; f2[ai] = d2; 
						ti[ai] = sTime; mi[ai] = pi;
						// Lets clicks set flags during a long batch; the flags are acted on only
						// after the batch ends.
						if(i%10000 == 0) Application.DoEvents();
					}

					Application.DoEvents(); // keep window responsive
					// After a restore, p2 comes from the file, so temp must be recomputed or the
					// next d2 would use the old root.
					if(flagReadSnapShot) {ReadSnapShot(); temp = Math.Sqrt(p2);}
					if(flagWriteResults) WriteResults();
					if(flagWriteSnapShot) WriteSnapShot();
					if(flagPause) WaitForPause();
					if(flagQuit)  // test for quit after other i/o
					{
						WaitToQuit();
						return;
					}
					// output status info every cyc
					prCnt++;
					// Status is printed once every cyc batches. PrintCurrent's 30000 forces the
					// next check through whenever cyc is at most 30001.
					if(prCnt >= cyc)
					{
						TimeIt();
						labelStatus.Text =
							"Prime no. table length = " + j + " of " + 
							iQSize + "\nCurrent results array index = " + 
							ai + " of " + rSize + "\nMax prime tested = " + 
							p1.ToString("#,###");
						// Keeps the output box small by clearing it past 20000 characters and
						// reprinting the header.
						if(richTextOut.TextLength > 20000) 
						{
							richTextOut.Text = "";
							PrintCurrent();
						}

						// reset dogs
						if(((timeD)-(timeS)) > 3600)
						{
							// Automatic save once more than 3600 seconds of run time have passed
							// since the last save.
							WriteResults();
							WriteSnapShot();
							timeS = timeD;
						}

						Global.Prn(" " + ai);
						prCnt = 0;
					}
					// From now on each batch starts at index 1 of the freshly generated table.
					startI = 1;
				} // while(true)
			}  // try

			catch(IndexOutOfRangeException e)
			{
				// Stack overflow or underflow ends here. Results go to the .Too file and a
				// snapshot is written before waiting for the user to quit.
				MessageBox.Show(e.Message, Global.title + " - Exception",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				flagTooLarge = true;
				WriteResults();
				WriteSnapShot();
				WaitToQuit();
			}

			catch(SystemException e)
			{				
				MessageBox.Show(e.Message, Global.title + " - Exception",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				WaitToQuit();
			}
		} // end Run()

		/// <summary>
		/// Prints the priority and a prompt. The status block then appends the stack index after
		/// it.
		/// </summary>
		private void PrintCurrent()
		{
			Global.PLn("");
			Global.DisplayPriority();
			Global.Prn("Current array index:");
			prCnt = 30000;
		}
		
		/// <summary>
		/// Restores run state from sSFile, in the exact line order WriteSnapShot produces: header,
		/// value line, time label, time, "ai" line, ai rows, NPrimes block, end line.
		/// </summary>
		private void ReadSnapShot()
		{
			readSSFile = null;
			int i, j;
			bool flagHeader = false;
			string text;
			string[] words;
			bool flagRightJ;
			string aWord;
			
			try
			{
				Global.runTextOut.Text = "";
				Global.PLn("The system was booted-up " + 
					FormatTime(Environment.TickCount/1000) + " ago.");
				TimeIt();
				Global.PLn("");
				Global.PLn("Reading SnapShot File: " + sSFile);
				readSSFile = new StreamReader(sSFile);

				// resync readSSFile with SnapShot file content
				// Lines are skipped until the second word is "SnapShot:", which matches the header
				// written by WriteSnapShot. This requires pName to contain no spaces. If the
				// marker never appears, ReadLine returns null at end of file and the resulting
				// exception is caught below.
				do
				{
					text = readSSFile.ReadLine();
					Global.PLn(text);
					text = Global.DeleteExtraDelimiters(text);
					words = text.Split(' ');
					aWord = "";
					if(words.Length > 1) aWord = words[1];
					if(aWord == "SnapShot:") flagHeader = true;
				}  while(flagHeader != true);

				// read next line of text
				text = readSSFile.ReadLine();
				text = Global.DeleteExtraDelimiters(text);
				words = text.Split(' ');
				// Order must match the value line WriteSnapShot writes after its header.
				pi = Convert.ToDouble(words[0]);
				p2 = Convert.ToDouble(words[1]);
				d2 = Convert.ToDouble(words[2]);
				startI = Convert.ToInt32(words[3]);
				prCnt = Convert.ToInt32(words[4]);
				mC = Convert.ToInt32(words[5]);
				f2[0] = Convert.ToDouble(words[6]);
				Global.PLn(" " + pi + " " + p2 + " " + d2 + 
					" " + startI+ " " + prCnt + " " + mC + " " + f2[0]);

				// get old time and (calculate) time zero
				text = readSSFile.ReadLine(); 
				Global.PLn(text);
				text = readSSFile.ReadLine();
				text = Global.DeleteExtraDelimiters(text);
				words = text.Split(' ');
				timeD = Convert.ToInt32(words[0]);
				Global.PLn(" " + timeD);
				// time1 was set by TimeIt above. Shifting time0 makes elapsed time continue from
				// the saved timeD instead of restarting at zero.
				time0 = time1 - timeD;
				TimeIt(); timeS = timeD;

				text = readSSFile.ReadLine();
				// The line is "ai N", written with a single space, so it is split without removing
				// delimiters.
				words = text.Split(' ');
				ai = Convert.ToInt32(words[1]);
				Global.PLn(words[0] + " " + ai);
				// read arrays up to index ai
				for (i = 1; i <= ai; i++)
				{
					text = readSSFile.ReadLine();
					text = Global.DeleteExtraDelimiters(text);
					words = text.Split(' ');
					j = Convert.ToInt32(words[0]);
					q1[i] = Convert.ToDouble(words[1]);
					q2[i] = Convert.ToDouble(words[2]);
					f2[i] = Convert.ToDouble(words[3]);
					// The token keeps the double quotes WriteSnapShot put around the time string.
					ti[i] = words[4];
					mi[i] = Convert.ToDouble(words[5]);
					if((i == 1) || (i == ai))
						Global.PLn(j + " " + q1[i] + " "+ q2[i]+ " " + f2[i] + 
							" " + RSt(ti[i],1) + " " + mi[i]);
					if(i == 1) Global.PLn(" . . .");
				}
				// NPrimes reads its own block. A false result stops the run through WaitToQuit.
				flagRightJ = NPrimes.ReadSnapShotNP(readSSFile);
				text = readSSFile.ReadLine();
				Global.PLn(text);
				if(!flagRightJ) WaitToQuit();
			} // end try

			catch(Exception e)
			{
				Global.PLn("Exception: " + e.Message);
				// Past the header the state is partly overwritten, so the run stops, as for a wrong j.
				if(flagHeader) WaitToQuit();
			}

			finally
			{
				// Cleared even on failure, so a bad file is not re-read after every batch.
				flagReadSnapShot = false;
				if(readSSFile != null)
				{
					readSSFile.Close();
					PrintCurrent();
				}
			}
		} // end ReadSnapShot()

		/// <summary>
		/// Converts TickCount to seconds, updates timeD (seconds since time0) and sTime (its text
		/// form).
		/// </summary>
		private void TimeIt()
		{
			time1 = Environment.TickCount/1000;
			// Handles TickCount wrapping. Example: time0 = 2147000 and time1 jumps from 2147483 to
			// −2147483. time0 becomes −2147967, so timeD goes from 483 to 484 instead of jumping.
			// Only a backward step since the last call is detected.
			if (time1 < timeP) 
				time0 -= (int) (Math.Pow(2.0,32.0)/1000);
			timeP = time1;
			timeD = time1 - time0;
			sTime = FormatTime(timeD);
		}

		/// <summary>
		/// The message box blocks Run until OK. Buttons are disabled meanwhile so no flags pile up.
		/// </summary>
		private void WaitForPause()
		{
			buttonPause.Text = "OK";
			DisableClicks();
			TimeIt();
			int  tempD = timeD; // temp time variables

			MessageBox.Show(Global.pName + 
				" is Paused. OK to Resume?",
				Global.title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			// Pause time is excluded: if timeD was 100 before the pause, it is 100 again after
			// resuming, however long the box stayed open.
			TimeIt(); time0 = time1 - tempD; // reset timeout variables
			flagPause = false;
			buttonPause.Text = "Pause";
			EnableClicks();
			buttonPause.Focus();
		}

		/// <summary>
		/// A Yes only marks the quit; Run or WaitToQuit acts on it later. Returns true for Yes.
		/// </summary>
		private bool TestQuit()
		{
			DialogResult dr = MessageBox.Show("Are you sure you want to quit?",
				Global.title, MessageBoxButtons.YesNo,
				MessageBoxIcon.Question);

			if(dr == DialogResult.Yes) 
			{
				DisableClicks();
				flagQuit = true;
			}

			return dr == DialogResult.Yes;
		} // end TestQuit()

		/// <summary>
		/// Spins on DoEvents until flagQuit is set, then shows the startup form again and frees the
		/// single-run slot.
		/// </summary>
		private void WaitToQuit()
		{
			try
			{
				// With Quit and Exit disabled, the close box (RunForm_Closing then TestQuit) is
				// the control left that sets flagQuit here.
				DisableClicks();
				do
				{
					Application.DoEvents(); 
					if(flagQuit)
					{
						objStartupForm.Show();
						Dispose(true);			
						Global.runFormUp = false;
						return;
					}
				} while(true);
			}
			catch (SystemException)
			{
				// Tells StartupForm to abort when the wait loop itself fails.
				StartupForm.flagAbort = true;
				Dispose(true); //close RunForm
			}
		} // end WaitToQuit()

		/// <summary>
		/// Writes the stack as a table to the results file and echoes every line to the output box
		/// through TOut.
		/// </summary>
		private void WriteResults()
		{
			StreamWriter resultsFile = null;
			Global.runTextOut.Text = "";
			string dts = DateTime.Now.ToString();
			TimeIt();
			int i;
			double pai;

			try
			{
				// The too-large case writes a separate file and leaves rFile and its backup
				// untouched. Otherwise the old results move to rFBak, replacing any older backup.
				if(flagTooLarge)
				{
					resultsFile =
						new StreamWriter(rFToo, false, Encoding.ASCII);
				}
				else
				{
					if(File.Exists(rFile))
					{
						if(File.Exists(rFBak)) File.Delete(rFBak);
						File.Move(rFile, rFBak);
					}
					resultsFile =
						new StreamWriter(rFile, false, Encoding.ASCII);
				}

				resultsFile.WriteLine("");
				resultsFile.WriteLine(Global.name1);
				resultsFile.WriteLine(Global.name2);
				resultsFile.WriteLine(Global.version);
				resultsFile.WriteLine(Global.author);
				resultsFile.WriteLine(Global.address);
				if(flagTooLarge)
				{
					TOut(resultsFile, "");
					TOut(resultsFile, 
					"        >>>>>>>>>>>> Numbers got too large! <<<<<<<<<<<<");
				}

				// only for EXCEL - início
				TOut(resultsFile, "");
				TOut(resultsFile, Global.pName + ": Max prime tested =" +
					RSt(p1,13) + "  #" + RSt(pi,11) + RSt(sTime,13));
				TOut(resultsFile, "");
				TOut(resultsFile, 
			"  SEQUENCE: A084974       A084975  A084977           Elapsed      A084976");
				TOut(resultsFile, 
			"    n           p_k         p_k+1   Ag(k)             Time              k");
				// only for EXCEL - fim

				for(i = 1; i <= ai; i++)
				{
					// Rows should strictly decrease. A row not below the previous one gets a
					// warning line before it.
					if(f2[i] >= f2[i-1])
						TOut(resultsFile, 
							"Possible error in output");
					// Scales the gap to an integer of 12 decimal places, e.g. 0.5 becomes
					// 500000000000.
					pai = Math.Floor(Math.Pow(10.0, 12.0)*f2[i]);
					TOut(resultsFile, RSt(i, 5) + RSt(q1[i],14) + 
						 RSt(q2[i],14) + RSt(pai,14) + RSt(ti[i],13) + 
						 RSt(mi[i],13));
				}
				TOut(resultsFile, "End of table!");
				TOut(resultsFile, dts);

				TOut(resultsFile, Global.pName + ": Max prime tested =" +
					RSt(p1,13) + "  #" + RSt(pi,11) + RSt(sTime,13));
				if(flagTooLarge)
				{
					TOut(resultsFile, "");
					TOut(resultsFile, 
				"        >>>>>>>>>>>> Numbers got too large! <<<<<<<<<<<<");
					if(flagOnlyATest)
					{
						TOut(resultsFile, "");
						TOut(resultsFile, 
							"  Not really, This Is Only A Test!");
					}
				}
				else
				{
					// Reprints the prompt only for normal writes; after a too-large stop the run
					// is ending.
					PrintCurrent();
				}
			} // end try

			catch(Exception e)
			{
				Global.PLn("Exception: " + e.Message);
			}

			finally
			{
				flagWriteResults = false;
				if(resultsFile != null)
				{
					resultsFile.Close();
				}
			}
		} // end WriteResults()

		/// <summary>
		/// Saves the full run state for ReadSnapShot. The finally block also restarts the hourly
		/// autosave clock, even if writing failed.
		/// </summary>
		private void WriteSnapShot()
		{
			writeSSFile = null;
			int j;
			string dts = DateTime.Now.ToString();
			TimeIt();

			try
			{
				Global.PLn("");
				Global.PLn("");
				Global.PLn("Intermediate prime number table length = " +
					qSize);
				Global.PLn("Size of results table = " + rSize);
				Global.PLn("Prime numbers generated per cycle = " + mC);
				Global.PLn("Number of cycles per status output = " + cyc);
				Global.PLn("");
				Global.Prn(" SnapShot - Begin ... ");

				// Keeps one previous snapshot as sSFBak, deleting the older one first.
				if(File.Exists(sSFile))
				{
					if(File.Exists(sSFBak)) File.Delete(sSFBak);
					File.Move(sSFile, sSFBak);
				}
				writeSSFile = new StreamWriter(sSFile,
					false, Encoding.ASCII);

				writeSSFile.WriteLine("File written by: " + Global.version);
				writeSSFile.WriteLine("SYSTEM = " +
					Environment.GetEnvironmentVariable("SYSTEM"));
				writeSSFile.WriteLine("File = " + sSFile + "  " + dts);
				writeSSFile.WriteLine("");
				// ReadSnapShot finds this line by its second word "SnapShot:", so pName must be a
				// single word.
				writeSSFile.WriteLine(Global.pName + 
					" SnapShot: pi; p2; d2; startI; prCnt; mC; f2[0]; ");
				writeSSFile.WriteLine(" " + pi + " " + p2 + " " + d2 +
					" " + startI + " " + prCnt + " " + mC + " " + f2[0]);
				writeSSFile.WriteLine("Elapsed Time (sec):");
				writeSSFile.WriteLine(" " + timeD);
				writeSSFile.WriteLine("ai " + ai);

				for(j = 1; j <= ai; j++)
				{
					writeSSFile.Write(j);
					writeSSFile.Write(" " + q1[j]);
					writeSSFile.Write(" " + q2[j]);
					writeSSFile.Write(" " + f2[j]);
					writeSSFile.WriteLine(" \"" + ti[j] + "\" " + mi[j]);
				}
				// NPrimes writes its own state between the stack rows and the end line, where
				// ReadSnapShotNP expects it.
				NPrimes.WriteSnapShotNP(writeSSFile);
				writeSSFile.WriteLine("End of File " + sSFile + 
					"  (qSize = " + qSize + " )");
			} // end try
	       
			catch(Exception e)
			{
				Global.PLn("Exception: " + e.Message);
			}
			
			finally
			{
				Global.PLn("End");
				if(writeSSFile != null)
				{
					writeSSFile.Close();
				}
				flagWriteSnapShot = false;
				PrintCurrent();
				timeS = timeD;
			}
		} // end WriteSnapShot()

		/// <summary>
		/// Disables the inputs that raise flags, plus Help, About, Quit and Exit. Priority items
		/// stay active.
		/// </summary>
		private void DisableClicks()
		{
			buttonReadSnapShot.Enabled = false;
			buttonWriteSnapShot.Enabled = false;
			buttonWriteResults.Enabled = false;
			buttonTestTooLarge.Enabled = false;
			buttonPause.Enabled = false;
			menuReadSnapShot.Enabled = false;
			menuWriteSnapShot.Enabled = false;
			menuWriteResults.Enabled = false;
			menuTestTooLarge.Enabled = false;
			menuPause.Enabled = false;
			menuHelpForm.Enabled = false;
			menuAbout.Enabled = false;
			buttonQuit.Enabled = false;
			menuExit.Enabled = false;
		}

		private void EnableClicks()
		{
			buttonReadSnapShot.Enabled = true;
			buttonWriteSnapShot.Enabled = true;
			buttonWriteResults.Enabled = true;
			buttonTestTooLarge.Enabled = true;
			buttonPause.Enabled = true;
			menuReadSnapShot.Enabled = true;
			menuWriteSnapShot.Enabled = true;
			menuWriteResults.Enabled = true;
			menuTestTooLarge.Enabled = true;
			menuPause.Enabled = true;
			menuHelpForm.Enabled = true;
			menuAbout.Enabled = true;
			buttonQuit.Enabled = true;
			menuExit.Enabled = true;
		}

		/// <summary>
		/// Formats seconds as h:mm:ss, or d/hh:mm:ss from one day up. Example: 3725 gives
		/// "1:02:05"; 90061 gives "1/01:01:01".
		/// </summary>
		private string FormatTime(int t)
		{
			int ss = t % 60;
			t -= ss;
			int mm = (t / 60) % 60;
			t -= (mm * 60);
			int hh = (t / 3600 ) % 24;
			int dd = (t - (hh * 3600)) / (24 * 3600);
			string ssS, mmS, hhS, ddS, stS;

			// Adding 500 makes a three-digit number whose last two digits are the zero-padded
			// value, which Substring(1,2) takes.
			if(dd > 0) hh += 500;
			ssS = Convert.ToString(500 + ss);
			mmS = Convert.ToString(500 + mm);
			hhS = Convert.ToString(hh);
			ddS = Convert.ToString(dd);
			stS = ":" + mmS.Substring(1,2) + ":" 
					+ ssS.Substring(1,2);
			if(dd > 0) stS = ddS + "/" + hhS.Substring(1,2) + stS;
			else stS = hhS + stS;
			return stS;
		} // end FormatTime()

		private void TOut(StreamWriter sw, string st)
		{
			Global.PLn(st); sw.WriteLine(st);
		}

		/// <summary>
		/// Pads to width n, always with at least one leading space. Example: "abc", 5 gives "
		/// abc"; "abcdef", 5 gives " abcdef".
		/// </summary>
		private string RSt(string st, int n) // return right-aligned string
		{
			int l = st.Length + 1;
			if(l < n) l = n;
			return st.PadLeft(l);
		}

		private string RSt(double d, int n) // return right-aligned string
		{
			// Uses the current culture's number format.
			string sd = Convert.ToString(d);
			return RSt(sd, n);
		}

		/// <summary>
		/// Handlers only set flags; Run acts on them after the current batch.
		/// </summary>
		private void buttonPause_Click(object sender, System.EventArgs e)
		{
			flagPause = true;
		}

		private void buttonQuit_Click(object sender, System.EventArgs e)
		{
			TestQuit();
		}

		private void buttonWriteSnapShot_Click(object sender, System.EventArgs e)
		{
			flagWriteSnapShot = true;
		}

		private void buttonReadSnapShot_Click(object sender, System.EventArgs e)
		{
			flagReadSnapShot = true;
		}

		private void buttonWriteResults_Click(object sender, System.EventArgs e)
		{
			flagWriteResults = true;
		}

		/// <summary>
		/// flagOnlyATest is passed to NPrimes.NPrime on the next batch. It also adds a test note to
		/// a too-large results file.
		/// </summary>
		private void buttonTestTooLarge_Click(object sender, System.EventArgs e)
		{
			DisableClicks();
			flagOnlyATest = true;
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			try
			{
				AboutForm AboutDlg = new AboutForm();
		
				AboutDlg.ShowDialog();
				// Its OK button, Escape and the close box all return Cancel.
				if (AboutDlg.DialogResult == DialogResult.Cancel)
				{	
					AboutDlg.Dispose();
				}
			}
			catch(Exception exc)
			{
				Console.WriteLine(exc.Message);
			}	
		}

		private void menuHelpForm_Click(object sender, System.EventArgs e)
		{
			this.HelpForm();
		}

		/// <summary>
		/// Opens another help window only while Global.helpUp is below 3.
		/// </summary>
		private void HelpForm()
		{
			if(Global.helpUp < 3)
			{
				HelpForm hf = new HelpForm();
				hf.Show();
				hf.Help();
			}
		}
		private void menuPause_Click(object sender, System.EventArgs e)
		{
			flagPause = true;
		}

		private void menuReadSnapShot_Click(object sender, System.EventArgs e)
		{
			flagReadSnapShot = true;
		}

		private void menuTestTooLarge_Click(object sender, System.EventArgs e)
		{
			DisableClicks();
			flagOnlyATest = true;
		}

		/// <summary>
		/// Run handles results before the snapshot, in its fixed order.
		/// </summary>
		private void menuWriteAll_Click(object sender, System.EventArgs e)
		{
			flagWriteResults = true;
			flagWriteSnapShot = true;
		}

		private void menuWriteResults_Click(object sender, System.EventArgs e)
		{
			flagWriteResults = true;
		}

		private void menuWriteSnapShot_Click(object sender, System.EventArgs e)
		{
			flagWriteSnapShot = true;
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			buttonQuit_Click(sender, e);
		}

		/// <summary>
		/// Maps Global.pri values 2 down to −2 onto the five radio items.
		/// </summary>
		private void CheckPriority()
		{
			menuHighest.Checked = (Global.pri == 2);
			menuAboveNormal.Checked = (Global.pri == 1);
			menuNormal.Checked = (Global.pri == 0);
			menuBelowNormal.Checked = (Global.pri == -1);
			menuLowest.Checked = (Global.pri == -2);
		}

		private void menuHighest_Click(object sender, System.EventArgs e)
		{
			Global.SetPriority(2);
			CheckPriority();
		}

		private void menuAboveNormal_Click(object sender, System.EventArgs e)
		{
			Global.SetPriority(1);
			CheckPriority();
		}

		private void menuNormal_Click(object sender, System.EventArgs e)
		{
			Global.SetPriority(0);
			CheckPriority();
		}

		private void menuBelowNormal_Click(object sender, System.EventArgs e)
		{
			Global.SetPriority(-1);
			CheckPriority();
		}

		private void menuLowest_Click(object sender, System.EventArgs e)
		{
			Global.SetPriority(-2);
			CheckPriority();
		}

		/// <summary>
		/// Pumps messages every 500 ms as well.
		/// </summary>
		private void timerRun_Tick(object sender, System.EventArgs e)
		{
			Application.DoEvents();
		}

		/// <summary>
		/// Stretches the output box below the lower button row with a 7-pixel gap and 1-pixel
		/// margins.
		/// </summary>
		private void RunForm_Resize(object sender, System.EventArgs e)
		{
			int ml = buttonQuit.Top + buttonQuit.Height + 7;

			richTextOut.SetBounds(1, ml, this.ClientRectangle.Width - 2,
				this.ClientRectangle.Height - ml - 1);
		}

		private void RunForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The window never closes directly; closing happens through TestQuit and later
			// Dispose.
			e.Cancel = true;
			TestQuit();
		}

		/// <summary>
		/// F1 in the output box opens help, matching the Help menu text.
		/// </summary>
		private void richTextOut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.F1) 
				this.HelpForm();
		}
	}
}
