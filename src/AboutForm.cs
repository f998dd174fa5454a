/*
 * Shows a fixed-size About dialog whose caption, text label and link are filled from static
 * strings in Global, replacing the placeholder text set during layout. The single OK button serves
 * as both accept and cancel button, and clicking the link opens Global.programURL.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace MyNamespace
{
    public class AboutForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonAboutOK;
        private System.Windows.Forms.GroupBox groupAbout;
        private System.Windows.Forms.PictureBox pictureBoxAbout;
        private System.Windows.Forms.Label labelAbout;
        private System.Windows.Forms.LinkLabel linkLabelAbout;
        private System.ComponentModel.Container components = null;

        public AboutForm()
        {
            // InitializeComponent must run first: it creates the controls and sets placeholder
            // text that the next lines overwrite.
            InitializeComponent();
            this.Text       = Global.title + " - About";
            linkLabelAbout.Text = Global.programURL;
            // GetAssemblyAttributes fills these five strings, so it should have run before this
            // form is built.
            labelAbout.Text = Global.name1 + "\n"   + Global.name2 + "\n" + 
                Global.version + "\n" + Global.author + "\n" + Global.address;
         }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.buttonAboutOK = new System.Windows.Forms.Button();
            this.groupAbout = new System.Windows.Forms.GroupBox();
            this.linkLabelAbout = new System.Windows.Forms.LinkLabel();
            this.labelAbout = new System.Windows.Forms.Label();
            this.pictureBoxAbout = new System.Windows.Forms.PictureBox();
            this.groupAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAbout)).BeginInit();
            this.SuspendLayout();
            this.buttonAboutOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAboutOK.Location = new System.Drawing.Point(360, 296);
            this.buttonAboutOK.Name = "buttonAboutOK";
            this.buttonAboutOK.Size = new System.Drawing.Size(75, 23);
            this.buttonAboutOK.TabIndex = 0;
            this.buttonAboutOK.Text = "OK";
            this.groupAbout.Controls.Add(this.linkLabelAbout);
            this.groupAbout.Controls.Add(this.labelAbout);
            this.groupAbout.Controls.Add(this.pictureBoxAbout);
            this.groupAbout.Location = new System.Drawing.Point(8, 16);
            this.groupAbout.Name = "groupAbout";
            this.groupAbout.Size = new System.Drawing.Size(704, 264);
            this.groupAbout.TabIndex = 1;
            this.groupAbout.TabStop = false;
            this.linkLabelAbout.Location = new System.Drawing.Point(280, 184);
            this.linkLabelAbout.Name = "linkLabelAbout";
            this.linkLabelAbout.Size = new System.Drawing.Size(416, 48);
            this.linkLabelAbout.TabIndex = 2;
            this.linkLabelAbout.TabStop = true;
            this.linkLabelAbout.Text = "http://www.primes-home.example/";
            this.linkLabelAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAbout_LinkClicked);
            this.labelAbout.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelAbout.Location = new System.Drawing.Point(208, 32);
            this.labelAbout.Name = "labelAbout";
            this.labelAbout.Size = new System.Drawing.Size(488, 120);
            this.labelAbout.TabIndex = 1;
            this.labelAbout.Text = "name1 + name2 + version + author + address";
            this.pictureBoxAbout.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxAbout.Image")));
            this.pictureBoxAbout.Location = new System.Drawing.Point(8, 16);
            this.pictureBoxAbout.Name = "pictureBoxAbout";
            this.pictureBoxAbout.Size = new System.Drawing.Size(192, 240);
            this.pictureBoxAbout.TabIndex = 0;
            this.pictureBoxAbout.TabStop = false;
            this.AcceptButton = this.buttonAboutOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CancelButton = this.buttonAboutOK;
            this.ClientSize = new System.Drawing.Size(722, 336);
            this.Controls.Add(this.groupAbout);
            this.Controls.Add(this.buttonAboutOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "<App.Title> - About";
            this.groupAbout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAbout)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private void linkLabelAbout_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            linkLabelAbout.LinkVisited = true;
            // Process.Start hands the URL string to the shell, which opens it with its default
            // handler.
            System.Diagnostics.Process.Start( Global.programURL);
        }
}
}
