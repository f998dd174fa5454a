/*
 * Shows a startup window that prints an introduction, collects five numeric run parameters and
 * starts the computation window. Each parameter box has a TextChanged handler that trims spaces,
 * checks the value against its range, stores the result in a static flag and calls SetFonts.
 * SetFonts shows valid boxes in bold and enables Run only when all five flags are true. SetDefault
 * writes the default texts and forces every flag true. The Run click parses the boxes, hides this
 * form and passes the values and the form itself to a RunForm, while Exit, Escape and closing the
 * window dispose the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace MyNamespace
{
	public class StartupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Button buttonRun;
		private System.Windows.Forms.Label labelCyc;
		private System.Windows.Forms.Label labelJLim;
		private System.Windows.Forms.Label labelPri;
		private System.Windows.Forms.Label labelQSize;
		private System.Windows.Forms.Label labelRSize;
		private System.Windows.Forms.RichTextBox richTextIntro;
		private System.Windows.Forms.TextBox textBoxCyc;
		private System.Windows.Forms.TextBox textBoxJLim;
		private System.Windows.Forms.TextBox textBoxPri;
		private System.Windows.Forms.TextBox textBoxQSize;
		private System.Windows.Forms.TextBox textBoxRSize;
		/// <summary>
		/// One validity flag per parameter box, written by that box's TextChanged handler or by
		/// SetDefault and read by SetFonts to pick fonts and enable Run.
		/// </summary>
		private static bool bqSize;
		private static bool brSize;
		private static bool bjLim;
		private static bool bcyc;
		private static bool bpri;
		/// <summary>
		/// Cleared just before a run starts and tested once the run call returns; being public
		/// static, code outside this form can set it.
		/// </summary>
		public static bool flagAbort;
		private System.ComponentModel.Container components = null;
		public StartupForm()
		{
			// This form is used for displaying information to the user
			// and for entering parameters used in the job run.
			//
			InitializeComponent();
			// Controls must exist before SetDefault and Pr touch them, and the priority is set
			// first because SetDefault copies Global.pri into the priority box.
			Global.SetPriority (-1);
			SetDefault();
			Global.GetAssemblyAttributes();
			Global.programURL = "http://downloads.example/PrimeSR/";
			// Each Pr call appends one line, so the introduction builds up in call order in the
			// read-only box.
			Pr("");
			Pr("   " + Global.name1);
			Pr("   " + Global.name2);
			Pr("   " + Global.version);
			Pr("   " + Global.author);
			Pr("   " + Global.address);
			Pr("");
			Pr("This program computes terms for The On-Line Encyclopedia of Integer");
			Pr("Sequences maintained by N. J. A. Sloane. See:");
			Pr("   http://www.research.att.com/~njas/sequences/");
			Pr("");
			Pr("");
			Pr("A084974(n) are the primes p_k such that Af(k) > Af(m) for all");
			Pr("m > k, where Af(k) is the Andrica function sqrt(p_k+1) - sqrt(p_k),");
			Pr("and p_k denotes the k-th prime. See:");
			Pr("   http://mathworld.wolfram.com/AndricasConjecture.html");
			Pr("");
			Pr("A084975(n) are the primes p_k+1 such that Af(k) > Af(m) for all m > k.");
			Pr("");
			Pr("A084976(n) are values of k such that Af(k) > Af(m) for all m > k.");
			Pr("");
			Pr("A084977(n) = Ag(k) = floor(1000000*Af(k)) with k such that");
			Pr("Af(k) > Af(m) for all m > k.");
			Pr("");
			Pr("The latest version of this program and all of its source files can be");
			Pr("downloaded from " + Global.programURL + " .");
			// Replaces the placeholder title set by InitializeComponent.
			this.Text = Global.title + " - Startup";
		}
		protected override void Dispose( bool disposing )
		{
			// override for component disposal method.
			//
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			// This method sets up the layout and events of all widgets contained on the form.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartupForm));
			this.buttonExit = new System.Windows.Forms.Button();
			this.buttonRun = new System.Windows.Forms.Button();
			this.richTextIntro = new System.Windows.Forms.RichTextBox();
			this.labelQSize = new System.Windows.Forms.Label();
			this.labelRSize = new System.Windows.Forms.Label();
			this.labelJLim = new System.Windows.Forms.Label();
			this.textBoxQSize = new System.Windows.Forms.TextBox();
			this.textBoxRSize = new System.Windows.Forms.TextBox();
			this.textBoxJLim = new System.Windows.Forms.TextBox();
			this.labelCyc = new System.Windows.Forms.Label();
			this.textBoxCyc = new System.Windows.Forms.TextBox();
			this.buttonDefault = new System.Windows.Forms.Button();
			this.textBoxPri = new System.Windows.Forms.TextBox();
			this.labelPri = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonExit
			// 
			this.buttonExit.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonExit.Location = new System.Drawing.Point(608, 416);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(40, 24);
			this.buttonExit.TabIndex = 1;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			this.buttonExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// buttonRun
			// 
			this.buttonRun.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonRun.Location = new System.Drawing.Point(552, 416);
			this.buttonRun.Name = "buttonRun";
			this.buttonRun.Size = new System.Drawing.Size(40, 23);
			this.buttonRun.TabIndex = 2;
			this.buttonRun.Text = "Run";
			this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
			this.buttonRun.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// richTextIntro
			// 
			this.richTextIntro.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(208)), ((System.Byte)(244)), ((System.Byte)(255)));
			this.richTextIntro.Font = new System.Drawing.Font("Tahoma", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextIntro.Location = new System.Drawing.Point(0, 0);
			this.richTextIntro.Name = "richTextIntro";
			this.richTextIntro.ReadOnly = true;
			this.richTextIntro.Size = new System.Drawing.Size(536, 448);
			this.richTextIntro.TabIndex = 4;
			this.richTextIntro.Text = "";
			this.richTextIntro.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// labelQSize
			// 
			this.labelQSize.Location = new System.Drawing.Point(544, 40);
			this.labelQSize.Name = "labelQSize";
			this.labelQSize.Size = new System.Drawing.Size(112, 13);
			this.labelQSize.TabIndex = 5;
			this.labelQSize.Text = "Prime # Table Length";
			// 
			// labelRSize
			// 
			this.labelRSize.Location = new System.Drawing.Point(544, 96);
			this.labelRSize.Name = "labelRSize";
			this.labelRSize.Size = new System.Drawing.Size(112, 13);
			this.labelRSize.TabIndex = 6;
			this.labelRSize.Text = "Size of Results Table";
			// 
			// labelJLim
			// 
			this.labelJLim.Location = new System.Drawing.Point(544, 152);
			this.labelJLim.Name = "labelJLim";
			this.labelJLim.Size = new System.Drawing.Size(120, 13);
			this.labelJLim.TabIndex = 7;
			this.labelJLim.Text = "Primes Gen. Per Cycle";
			// 
			// textBoxQSize
			// 
			this.textBoxQSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxQSize.Location = new System.Drawing.Point(552, 56);
			this.textBoxQSize.Name = "textBoxQSize";
			this.textBoxQSize.Size = new System.Drawing.Size(80, 20);
			this.textBoxQSize.TabIndex = 8;
			this.textBoxQSize.Text = "1000000";
			this.textBoxQSize.TextChanged += new System.EventHandler(this.textBoxQSize_TextChanged);
			this.textBoxQSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// textBoxRSize
			// 
			this.textBoxRSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxRSize.Location = new System.Drawing.Point(552, 112);
			this.textBoxRSize.Name = "textBoxRSize";
			this.textBoxRSize.Size = new System.Drawing.Size(80, 20);
			this.textBoxRSize.TabIndex = 9;
			this.textBoxRSize.Text = "500";
			this.textBoxRSize.TextChanged += new System.EventHandler(this.textBoxRSize_TextChanged);
			this.textBoxRSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// textBoxJLim
			// 
			this.textBoxJLim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.textBoxJLim.Location = new System.Drawing.Point(552, 168);
			this.textBoxJLim.Name = "textBoxJLim";
			this.textBoxJLim.Size = new System.Drawing.Size(80, 20);
			this.textBoxJLim.TabIndex = 10;
			this.textBoxJLim.Text = "105000";
			this.textBoxJLim.TextChanged += new System.EventHandler(this.textBoxJLim_TextChanged);
			this.textBoxJLim.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// labelCyc
			// 
			this.labelCyc.Location = new System.Drawing.Point(544, 208);
			this.labelCyc.Name = "labelCyc";
			this.labelCyc.Size = new System.Drawing.Size(100, 13);
			this.labelCyc.TabIndex = 11;
			this.labelCyc.Text = "Cycles Per Status";
			// 
			// textBoxCyc
			// 
			this.textBoxCyc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.textBoxCyc.Location = new System.Drawing.Point(552, 224);
			this.textBoxCyc.Name = "textBoxCyc";
			this.textBoxCyc.Size = new System.Drawing.Size(80, 20);
			this.textBoxCyc.TabIndex = 12;
			this.textBoxCyc.Text = "1";
			this.textBoxCyc.TextChanged += new System.EventHandler(this.textBoxCyc_TextChanged);
			this.textBoxCyc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// buttonDefault
			// 
			this.buttonDefault.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonDefault.Location = new System.Drawing.Point(544, 336);
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.Size = new System.Drawing.Size(104, 24);
			this.buttonDefault.TabIndex = 13;
			this.buttonDefault.Text = "Default Settings";
			this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
			this.buttonDefault.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// textBoxPri
			// 
			this.textBoxPri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.textBoxPri.Location = new System.Drawing.Point(552, 285);
			this.textBoxPri.Name = "textBoxPri";
			this.textBoxPri.Size = new System.Drawing.Size(80, 20);
			this.textBoxPri.TabIndex = 14;
			this.textBoxPri.Text = "-1";
			this.textBoxPri.TextChanged += new System.EventHandler(this.textBoxPri_TextChanged);
			this.textBoxPri.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			// 
			// labelPri
			// 
			this.labelPri.Location = new System.Drawing.Point(548, 266);
			this.labelPri.Name = "labelPri";
			this.labelPri.Size = new System.Drawing.Size(96, 16);
			this.labelPri.TabIndex = 15;
			this.labelPri.Text = "Execution Priority";
			// 
			// StartupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(664, 446);
			this.Controls.Add(this.labelPri);
			this.Controls.Add(this.textBoxPri);
			this.Controls.Add(this.buttonDefault);
			this.Controls.Add(this.textBoxCyc);
			this.Controls.Add(this.labelCyc);
			this.Controls.Add(this.textBoxJLim);
			this.Controls.Add(this.textBoxRSize);
			this.Controls.Add(this.textBoxQSize);
			this.Controls.Add(this.labelJLim);
			this.Controls.Add(this.labelRSize);
			this.Controls.Add(this.labelQSize);
			this.Controls.Add(this.richTextIntro);
			this.Controls.Add(this.buttonRun);
			this.Controls.Add(this.buttonExit);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StartupForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "<App.Title> - Startup";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.StartupForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.StartupForm_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread; Application.Run
		/// returns once this form is closed or disposed.
		/// </summary>
		[STAThread]
		static void Main()
		{
			//  Application entry.
			//
			Application.Run(new StartupForm());
		}
		private void Pr(string st) {
			// This method is used to print text on to the screen
			richTextIntro.Text = richTextIntro.Text + "   " + st + "\n";
		}
		private void textBoxQSize_TextChanged(object sender, System.EventArgs e) {
			// This form is shown first to introduce the user to this program and to provide certain parameters to be used in the computation.
			// The size of the prime quotations table determines how many primes, coupled with their square roots, are captured in a table.
			// The size of the results table captures the Andrica maxima found during a job.
			// The # of generated primes per cycles limit the number of primes coupled with their square roots that are generated per cycle.
			// The cycles per status sets the # of cycles that occur before program status are displayed.
			// The Execution priority sets the priority of this program in time-sharing O/Ss to a number between
			// -2 and 2.  Note: the value of -1 is often satisfactory vs. a default setting of 0.
			// Whenever a new value is typed into one of the above 5 boxes, an event occurs to verify that the value is
			// acceptable.  If not, it is displayed in regular font; otherwise it will be displayed in bold font.
			// There are 3 buttons: a) Default to go back to the original settings, b) Run to run the job and c)
			// EXIT to exit this program.
			string s;
			s = textBoxQSize.Text;
			s = s.TrimStart(' ');
			// When trimming changed the text, this assignment raises TextChanged again; the nested
			// call finds nothing left to trim, so the re-entry stops after one level.
			textBoxQSize.Text = s;
			if (Global.IsInt32(s)) {
				int i32 = Convert.ToInt32(s);
				// For example "0" or "-5" clears the flag and "1" sets it.
				bqSize = i32 >= 1;
			}
			else {
				bqSize = false;
			}
			int l = s.Length;
			if (l > 0) {
				// A trailing space is stripped only after the check, and writing the text back
				// moves the caret, so it is put at the end again and typing continues after the
				// last digit.
				if (s.Substring(l - 1, 1) == " ") {
					s = s.TrimEnd(' ');
					textBoxQSize.Text = s;
					textBoxQSize.SelectionStart = s.Length;
				}
			}
			SetFonts();			
		}
		private void textBoxRSize_TextChanged(object sender, System.EventArgs e) {
			string s;
			s = textBoxRSize.Text;
			s = s.TrimStart(' ');
			textBoxRSize.Text = s;
			if (Global.IsInt32(s)) {
				int i32 = Convert.ToInt32(s);
				brSize = i32 >= 1;
			}
			else {
				brSize = false;
			}
			int l = s.Length;
			if (l > 0) {
				if (s.Substring(l - 1, 1) == " ") {
					s = s.TrimEnd(' ');
					textBoxRSize.Text = s;
					textBoxRSize.SelectionStart = s.Length;
				}
			}
			// Every handler ends in SetFonts, so the bold state and the Run button follow each
			// keystroke.
			SetFonts();			
		}
		private void textBoxJLim_TextChanged(object sender, System.EventArgs e) {
			string s;
			s = textBoxJLim.Text;
			s = s.TrimStart(' ');
			textBoxJLim.Text = s;
			if (Global.IsInt32(s)) {
				int i32 = Convert.ToInt32(s);
				// This box needs at least 2, unlike the size boxes, which accept 1.
				bjLim = i32 >= 2;
			}
			else {
				bjLim = false;
			}
			int l = s.Length;
			if (l > 0) {
				if (s.Substring(l - 1, 1) == " ") {
					s = s.TrimEnd(' ');
					textBoxJLim.Text = s;
					textBoxJLim.SelectionStart = s.Length;
				}
			}
			SetFonts();			
		}
		private void textBoxCyc_TextChanged(object sender, System.EventArgs e) {
			string s;
			s = textBoxCyc.Text;
			s = s.TrimStart(' ');
			textBoxCyc.Text = s;
			if (Global.IsInt32(s)) {
				int i32 = Convert.ToInt32(s);
				// Bounded on both sides: 1000 is accepted, 1001 and 0 are rejected.
				bcyc = (i32 >= 1) && (i32 <= 1000);
			}
			else {
				bcyc = false;
			}
			int l = s.Length;
			if (l > 0) {
				if (s.Substring(l - 1, 1) == " ") {
					s = s.TrimEnd(' ');
					textBoxCyc.Text = s;
					textBoxCyc.SelectionStart = s.Length;
				}
			}
			SetFonts();			
		}
		private void textBoxPri_TextChanged(object sender, System.EventArgs e) {
			string s;
			s = textBoxPri.Text;
			s = s.TrimStart(' ');
			textBoxPri.Text = s;
			if (Global.IsInt32(s)) {
				int i32 = Convert.ToInt32(s);
				bpri = (i32 >= -2) && (i32 <= 2);
				// A valid priority takes effect as it is typed, not at Run; comparing with
				// Global.pri skips re-applying the current level.
				if (bpri && i32 != Global.pri) Global.SetPriority (i32);
			}
			else {
				bpri = false;
			}
			int l = s.Length;
			if (l > 0) {
				if (s.Substring(l - 1, 1) == " ") {
					s = s.TrimEnd(' ');
					textBoxPri.Text = s;
					textBoxPri.SelectionStart = s.Length;
				}
			}
			SetFonts();			
		}
		private void buttonDefault_Click(object sender, System.EventArgs e) {
			// The Default button will reset all 5 values to the default values.
			if (Global.pri != -1) Global.SetPriority (-1);
			// The priority is reset first so that SetDefault writes -1 into the priority box.
			SetDefault();
		}
		private void SetDefault() {
			textBoxQSize.Text = "1000000";
			textBoxRSize.Text = "500";
			textBoxJLim.Text = "105000";
			textBoxCyc.Text = "1";
			textBoxPri.Text = Global.pri.ToString();			
			// Each Text assignment that changes a box raises its TextChanged handler, and the
			// flags and Run button are then forced true, which matches because every default lies
			// within its box's range.
			bcyc = bjLim = brSize = bqSize = bpri = buttonRun.Enabled = true;			
		}
		private void buttonRun_Click(object sender, System.EventArgs e) {
			// Run the job.  Run is blocked out until all 5 values are acceptable.
			int q = Convert.ToInt32(textBoxQSize.Text);
			int s = Convert.ToInt32(textBoxRSize.Text);
			int j = Convert.ToInt32(textBoxJLim.Text);
			int c = Convert.ToInt32(textBoxCyc.Text);
			int p = Convert.ToInt32(textBoxPri.Text);
			this.Hide();
			RunForm rf = new RunForm();
			rf.Show();
			// Reset before the run so that an abort flag left over from an earlier run cannot end
			// this one.
			flagAbort = false;
			rf.Run(q, s, j, c, p, this);
			// On abort the startup form is disposed, which ends Application.Run; otherwise the
			// form stays and the priority box is refreshed from Global.pri.
			if (flagAbort) Dispose(true);
			else textBoxPri.Text = Global.pri.ToString();
		}
		private void SetFonts() {
			// As the user enters parameters, the font can change depending on the validity of the entry.
			System.Drawing.Font[] old = {textBoxQSize.Font, textBoxRSize.Font, textBoxJLim.Font, textBoxCyc.Font, textBoxPri.Font};
			if (bqSize)	textBoxQSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			else textBoxQSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			if (brSize)	textBoxRSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			else textBoxRSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			if (bjLim) textBoxJLim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			else textBoxJLim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			if (bcyc) textBoxCyc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			else textBoxCyc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			if (bpri) textBoxPri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			else textBoxPri.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			// Run is enabled only when every flag is true, so one rejected box blocks the job.
			buttonRun.Enabled = (bqSize && brSize && bjLim && bcyc && bpri);
			// The fonts just replaced are released.
			foreach (System.Drawing.Font f in old) f.Dispose();
		}
		private void buttonExit_Click(object sender, System.EventArgs e) {
			// This Exit button gives the user the option to abort this program.
			Dispose (true);
		}
		private void StartupForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				// Escape in any control that has this handler closes the program the same way as
				// Exit.
				Dispose (true);
			}
		}
		private void StartupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Disposing here also covers closing by the window's close box.
			Dispose (true);
		}
	}
}
