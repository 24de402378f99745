/*
 * Shows a two-tab About and Registration dialog whose messages and visible controls depend on
 * Global.DaysLeft, where 999 means registered, below 0 or above 16 means expired, and anything
 * else is days left. The constructors turn on the wait cursor, and About_Load turns it off. Each
 * resize re-reads Coordinate's orientation and lays the controls out again, fitting the tab
 * control above the soft input panel. A name and key that pass Register_Click set DaysLeft to 999
 * and close the form. Closing while expired also closes the profile selector and exits the
 * application.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace PPCTablet.Client
{
	/// <summary>
	/// Summary description for About.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabAbout;
		private System.Windows.Forms.TabPage tabRegistration;
		private System.Windows.Forms.Label lblCompanyName;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.Label lblWeb;
		private System.Windows.Forms.Label lblArchitect;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblLeadProgrammer;
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.TextBox textKey;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblRegister;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lblUnregistered;
		private System.Windows.Forms.Label lblProductRegistered;
		/// <summary>
		/// Soft input panel; when it is enabled, ResizeTabs shrinks the tab control by its height.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;

		public About()
		{
			// Turned off again in About_Load, so the cursor stays busy while the form builds.
			SelectProfile.ShowWaitCursor(true);	
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			Resize += new EventHandler(Form_Resize);
			UpdateRegMessage();
		}

		public About(bool showReg)
		{
			SelectProfile.ShowWaitCursor(true);
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Resize += new EventHandler(Form_Resize);
			// Index 1 is tabRegistration, the second page added to tabControl1.
			if (showReg) tabControl1.SelectedIndex = 1;
			UpdateRegMessage();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(About));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabAbout = new System.Windows.Forms.TabPage();
			this.lblUnregistered = new System.Windows.Forms.Label();
			this.lblLeadProgrammer = new System.Windows.Forms.Label();
			this.lblArchitect = new System.Windows.Forms.Label();
			this.lblCompanyName = new System.Windows.Forms.Label();
			this.lblEmail = new System.Windows.Forms.Label();
			this.lblWeb = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblAppName = new System.Windows.Forms.Label();
			this.CloseButton = new System.Windows.Forms.Button();
			this.tabRegistration = new System.Windows.Forms.TabPage();
			this.lblProductRegistered = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblRegister = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.btnRegister = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textKey = new System.Windows.Forms.TextBox();
			this.textName = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabAbout);
			this.tabControl1.Controls.Add(this.tabRegistration);
			this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 272);
			// 
			// tabAbout
			// 
			this.tabAbout.Controls.Add(this.lblUnregistered);
			this.tabAbout.Controls.Add(this.lblLeadProgrammer);
			this.tabAbout.Controls.Add(this.lblArchitect);
			this.tabAbout.Controls.Add(this.lblCompanyName);
			this.tabAbout.Controls.Add(this.lblEmail);
			this.tabAbout.Controls.Add(this.lblWeb);
			this.tabAbout.Controls.Add(this.pictureBox1);
			this.tabAbout.Controls.Add(this.lblCopyright);
			this.tabAbout.Controls.Add(this.panel1);
			this.tabAbout.Controls.Add(this.lblAppName);
			this.tabAbout.Controls.Add(this.CloseButton);
			this.tabAbout.Location = new System.Drawing.Point(4, 4);
			this.tabAbout.Size = new System.Drawing.Size(232, 244);
			this.tabAbout.Text = "About";
			this.tabAbout.EnabledChanged += new System.EventHandler(this.tabAbout_EnabledChanged);
			// 
			// lblUnregistered
			// 
			this.lblUnregistered.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
			this.lblUnregistered.ForeColor = System.Drawing.Color.Red;
			this.lblUnregistered.Location = new System.Drawing.Point(8, 216);
			this.lblUnregistered.Size = new System.Drawing.Size(112, 16);
			this.lblUnregistered.Text = "UNREGISTERED";
			this.lblUnregistered.Visible = false;
			// 
			// lblLeadProgrammer
			// 
			this.lblLeadProgrammer.Location = new System.Drawing.Point(12, 144);
			this.lblLeadProgrammer.Size = new System.Drawing.Size(220, 16);
			this.lblLeadProgrammer.Text = "Lead Programmer: John Sample";
			// 
			// lblArchitect
			// 
			this.lblArchitect.Location = new System.Drawing.Point(12, 120);
			this.lblArchitect.Size = new System.Drawing.Size(204, 20);
			this.lblArchitect.Text = "Software Architect: Jane Sample";
			// 
			// lblCompanyName
			// 
			this.lblCompanyName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblCompanyName.Location = new System.Drawing.Point(92, 39);
			this.lblCompanyName.Size = new System.Drawing.Size(128, 32);
			this.lblCompanyName.Text = "Sample Software, LLC";
			// 
			// lblEmail
			// 
			this.lblEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblEmail.Location = new System.Drawing.Point(12, 184);
			this.lblEmail.Size = new System.Drawing.Size(208, 24);
			this.lblEmail.Text = "E-mail: support@vendor.example";
			this.lblEmail.ParentChanged += new System.EventHandler(this.lblEmail_ParentChanged);
			// 
			// lblWeb
			// 
			this.lblWeb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblWeb.Location = new System.Drawing.Point(12, 168);
			this.lblWeb.Size = new System.Drawing.Size(200, 20);
			this.lblWeb.Text = "Website: www.vendor.example";
			this.lblWeb.ParentChanged += new System.EventHandler(this.lblWeb_ParentChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(12, 39);
			this.pictureBox1.Size = new System.Drawing.Size(72, 80);
			// 
			// lblCopyright
			// 
			this.lblCopyright.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblCopyright.Location = new System.Drawing.Point(92, 79);
			this.lblCopyright.Size = new System.Drawing.Size(128, 41);
			this.lblCopyright.Text = "Copyright 2004-2006 \nAll rights reserved.";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.Location = new System.Drawing.Point(8, 24);
			this.panel1.Size = new System.Drawing.Size(216, 1);
			// 
			// lblAppName
			// 
			this.lblAppName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblAppName.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblAppName.Location = new System.Drawing.Point(8, 8);
			this.lblAppName.Size = new System.Drawing.Size(216, 16);
			this.lblAppName.Text = "PPC Tablet Client version 4.0";
			// 
			// CloseButton
			// 
			this.CloseButton.Location = new System.Drawing.Point(136, 208);
			this.CloseButton.Size = new System.Drawing.Size(80, 32);
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// tabRegistration
			// 
			this.tabRegistration.Controls.Add(this.lblProductRegistered);
			this.tabRegistration.Controls.Add(this.panel3);
			this.tabRegistration.Controls.Add(this.btnClose);
			this.tabRegistration.Controls.Add(this.lblRegister);
			this.tabRegistration.Controls.Add(this.panel2);
			this.tabRegistration.Controls.Add(this.label3);
			this.tabRegistration.Controls.Add(this.btnRegister);
			this.tabRegistration.Controls.Add(this.label2);
			this.tabRegistration.Controls.Add(this.label1);
			this.tabRegistration.Controls.Add(this.textKey);
			this.tabRegistration.Controls.Add(this.textName);
			this.tabRegistration.Location = new System.Drawing.Point(4, 4);
			this.tabRegistration.Size = new System.Drawing.Size(232, 244);
			this.tabRegistration.Text = "Registration";
			// 
			// lblProductRegistered
			// 
			this.lblProductRegistered.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
			this.lblProductRegistered.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.lblProductRegistered.Location = new System.Drawing.Point(16, 40);
			this.lblProductRegistered.Size = new System.Drawing.Size(200, 32);
			this.lblProductRegistered.Text = "Product Registered!";
			this.lblProductRegistered.Visible = false;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.Black;
			this.panel3.Location = new System.Drawing.Point(8, 112);
			this.panel3.Size = new System.Drawing.Size(216, 1);
			// 
			// btnClose
			// 
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnClose.Location = new System.Drawing.Point(152, 80);
			this.btnClose.Size = new System.Drawing.Size(72, 24);
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblRegister
			// 
			this.lblRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblRegister.Location = new System.Drawing.Point(16, 120);
			this.lblRegister.Size = new System.Drawing.Size(208, 88);
			this.lblRegister.Text = "This is an unregistered copy of PPC Tablet.";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(8, 24);
			this.panel2.Size = new System.Drawing.Size(216, 1);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label3.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Size = new System.Drawing.Size(216, 16);
			this.label3.Text = "Registration";
			// 
			// btnRegister
			// 
			this.btnRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnRegister.Location = new System.Drawing.Point(64, 80);
			this.btnRegister.Size = new System.Drawing.Size(80, 24);
			this.btnRegister.Text = "Register";
			this.btnRegister.Click += new System.EventHandler(this.Register_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(128, 32);
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.Text = "Key";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.Text = "Name";
			// 
			// textKey
			// 
			this.textKey.Location = new System.Drawing.Point(128, 48);
			this.textKey.Size = new System.Drawing.Size(96, 21);
			this.textKey.Text = "";
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(16, 48);
			this.textName.Size = new System.Drawing.Size(104, 21);
			this.textName.Text = "";
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
			// 
			// About
			// 
			this.ControlBox = false;
			this.Controls.Add(this.tabControl1);
			this.Menu = this.mainMenu1;
			this.Text = "About";
			this.Load += new System.EventHandler(this.About_Load);

		}
		#endregion
	
		
		/// <summary>
		/// Appends to the designer's text for the days-left case, so it must run only once per
		/// form, as both constructors do. For example, DaysLeft 1 ends with "1 day." and DaysLeft 5
		/// ends with "5 days.".
		/// </summary>
		private void UpdateRegMessage()
		{
			// check registration
			if (Global.DaysLeft == 999)
				lblRegister.Text = "Product registered. Thank you for purchasing PPC Tablet!";
			else if (Global.DaysLeft < 0 || Global.DaysLeft > 16)
				lblRegister.Text = "Your license has expired. Please register your copy of PPC Tablet.";
			else
				lblRegister.Text = lblRegister.Text + " Your license will expire in " + Global.DaysLeft.ToString() + " day" +
					(Global.DaysLeft == 1 ? "." : "s.");
		}

		private void Close_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void Form_Resize(object sender, EventArgs e)
		{
			// Coordinate.SetParameters runs first so that PositionComponents reads the current
			// Mode.
			Coordinate.SetParameters();
			PositionComponents();
		}

		/// <summary>
		/// Any mode other than "portrait" gets the landscape layout. Of the registration tab, that
		/// layout only widens its two divider panels. Both branches end with ResizeTabs, because
		/// the fixed tab height set at the start ignores the input panel.
		/// </summary>
		private void PositionComponents()
		{
			if (Coordinate.Mode == "portrait")
			{
				tabControl1.Size = new Size(240, 272);
				CloseButton.Location=new Point(136, 208);
				CloseButton.Size=new Size(80, 32);
				lblAppName.Location=new Point(8, 8);
				lblAppName.Size=new Size(216, 16);
				lblLeadProgrammer.Location=new Point(12, 144);
				lblLeadProgrammer.Size=new Size(220, 16);
				panel1.Location=new Point(8, 24);
				panel1.Size=new Size(216, 1);
				lblCopyright.Location=new Point(92, 79);
				lblCopyright.Size=new Size(128, 48);
				pictureBox1.Location=new Point(12, 39);
				pictureBox1.Size=new Size(72, 80);
				lblCompanyName.Location=new Point(92, 39);
				lblCompanyName.Size=new Size(128, 32);
				lblArchitect.Location=new Point(12, 120);
				lblArchitect.Size=new Size(204, 20);
				lblWeb.Location=new Point(12, 168);
				lblWeb.Size=new Size(200, 20);
				lblEmail.Location=new Point(12, 184);
				lblEmail.Size=new Size(208, 24);
				lblUnregistered.Location=new Point(8, 216);
				lblUnregistered.Size=new Size(112, 16);
				ResizeTabs();
			}
			else
			{
				
				tabControl1.Size = new Size(319,188);
				
				lblCompanyName.Location=new Point(95, 40);
				lblCompanyName.Size=new Size(195, 20);
				lblEmail.Location=new Point(15, 150);
				lblEmail.Size=new Size(208, 24);
				lblWeb.Location=new Point(15, 135);
				lblWeb.Size=new Size(200, 20);
				lblArchitect.Location=new Point(95, 95);
				lblArchitect.Size=new Size(176, 20);
				pictureBox1.Location=new Point(15, 40);
				pictureBox1.Size=new Size(72, 80);
				lblCopyright.Location=new Point(95,60);
				lblCopyright.Size=new Size(128, 35);
				panel1.Location=new Point(10, 30);
				panel1.Size=new Size(270, 1);
				lblLeadProgrammer.Location=new Point(95, 112);
				lblLeadProgrammer.Size=new Size(200, 16);
				lblAppName.Location=new Point(10, 10);
				lblAppName.Size=new Size(216, 16);
				CloseButton.Location=new Point(230, 140);
				CloseButton.Size=new Size(56, 24);
				lblUnregistered.Location=new Point(200, 8);
				lblUnregistered.Size = new Size(112, 16);
				panel2.Size = new Size(320, 1);
				panel3.Size = new Size(320, 1);
				
				ResizeTabs();	
			}
		}

		private void Register_Click(object sender, System.EventArgs e)
		{
			// Collects both missing-field messages so the user sees a single combined prompt.
			string error = "";
			if (textName.Text.Length < 1)
				error += "Please enter a valid name";
			if (textKey.Text.Length < 1)
			{
				if (error != "")
					error += " and your licence key.";
				else error = "Please enter your licence key.";
			}
			if (error != "")
			{
				MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			// Names longer than ten characters keep only their first five and last five
			// characters, so "Alexander Smith" becomes "Alexa" plus "Smith".
			string name2 = textName.Text;
			if (name2.Length > 10)
				name2 = name2.Substring(0, 5) + name2.Substring(name2.Length - 5, 5);
			int key = 0;
			// ASCII encoding gives one byte per character, so at most ten bytes go into the loop.
			byte[] arr = Encoding.ASCII.GetBytes(name2);
			// Each step folds the byte value and its position into the running key. Every stage
			// ends with % 9999, so the key stays between 0 and 9998 and cannot overflow.
			for (int i = 0; i < arr.Length; i++)
			{
				int part1 = (int)arr[i];
				int part2 = (int)i;
				int part3 = part1 + part2;
				part3 *= 27;
				part3 += key % 9999;
				part3 %= 9999;
				part3 *= 11;
				part3 += key % 9999;
				part3 %= 9999;
				part3 *= 22;
				part3 %= 9999;
				key = part3;
			}

			int enteredKey;
			try
			{
				// A key that is not a number becomes -1, which can never equal the computed key,
				// so it is reported as invalid.
				enteredKey = int.Parse(textKey.Text);
			}
			catch
			{
				enteredKey = -1;
			}

			// The name "Beta Tester" is refused even when its key matches.
			if (enteredKey != key || textName.Text == "Beta Tester")
			{
				MessageBox.Show("Product registration failed. Invalid key!", "Registration",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			Registry.SetString("host");
			// 999 is the value UpdateRegMessage, OnClosed and About_Load treat as registered.
			Global.DaysLeft = 999;	// successful registration
			lblRegister.Text = "Product registered. Thank you for purchasing PPC Tablet!";
			MessageBox.Show("Product registered. Thank you for purchasing PPC Tablet!", "Registration",
				MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			// Closing now takes the registered path in OnClosed, so the application keeps running.
			Close();
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A registered product simply closes the form. In the expired range, it stops loading,
		/// closes Global.ProfileSelector and exits the application. Failures during shutdown are
		/// ignored, so base.OnClosed still runs.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (Global.DaysLeft == 999)
			{
				base.OnClosed (e);
				return;
			}
			if (Global.DaysLeft < 0 || Global.DaysLeft > 16)
			{
				// Lets pending messages be processed before shutdown begins.
				Application.DoEvents();
				Global.KeepLoading = false;
				try
				{
					Global.ProfileSelector.Close();
					Application.Exit();
				}
				catch {}
			}
			if (Global.DaysLeft < 0 || Global.DaysLeft > 16)
			{
				Application.DoEvents();
				Global.KeepLoading = false;
				try
				{
					Global.ProfileSelector.Close();
					Application.Exit();
				}
				catch {}
			}
			base.OnClosed (e);
		}

		protected override  void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
		}

		private void inputPanel1_EnabledChanged(object sender, EventArgs e)
		{
			ResizeTabs();
		}

		private void About_Load(object sender, EventArgs e)
		{
			SelectProfile.ShowWaitCursor(false);
			// Starts with the keyboard hidden, so the tab control can use the full client height.
			inputPanel1.Enabled = false;
			if (Global.DaysLeft != 999)	// unregistered
			{
				lblUnregistered.Visible = true;
			}
			else
			{	// registered
				// A registered product hides the name and key entry and the Register button, and
				// shows the confirmation label instead.
				label1.Visible = label2.Visible = textName.Visible = textKey.Visible = btnRegister.Visible = false;
				lblProductRegistered.Visible = true;
			}
		}

		private void lblWeb_ParentChanged(object sender, EventArgs e)
		{
		}

		private void lblEmail_ParentChanged(object sender, EventArgs e)
		{
		}

		private void tabAbout_EnabledChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Uses the input panel's Bounds height only while the panel is enabled. Otherwise the tab
		/// control fills the whole client area.
		/// </summary>
		private void ResizeTabs()
		{
			if (inputPanel1.Enabled)
				tabControl1.Height = ClientSize.Height - inputPanel1.Bounds.Height;
			else
				tabControl1.Height = ClientSize.Height;
		}
	}
}
