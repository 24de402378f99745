/*
 * Shows an About box whose controls are first placed at portrait coordinates in
 * InitializeComponent. On each resize, Form_Resize refreshes the shared Coordinate settings and
 * then calls PositionComponents. PositionComponents reads Coordinate.Mode and moves every control
 * to either the portrait or the landscape set of coordinates. The form has no control box, so
 * Close_Click is the form's own exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PPCTablet.Client.Devices;
using PPCTablet.Client.UI;

namespace PPCTablet.Client
{
	/// <summary>
	/// About box with no control box, so the Close button is the only way to dismiss it from the
	/// form.
	/// </summary>
	public class About:System.Windows.Forms.Form
	{
		/// <summary>
		/// These fields are null until InitializeComponent assigns them, so nothing may touch them
		/// before the constructor has called it.
		/// </summary>
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.Label lblLeadProgrammer;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblCompanyName;
		private System.Windows.Forms.Label lblArchitect;
		private System.Windows.Forms.Label lblWeb;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.Label lblCopyright;
	
		public About()
		{
			InitializeComponent();

			// Hooked after InitializeComponent so the controls exist before the first resize lays
			// them out.
			this.Resize+=new EventHandler(Form_Resize);
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(About));
			this.CloseButton = new System.Windows.Forms.Button();
			this.lblAppName = new System.Windows.Forms.Label();
			this.lblLeadProgrammer = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblCompanyName = new System.Windows.Forms.Label();
			this.lblArchitect = new System.Windows.Forms.Label();
			this.lblWeb = new System.Windows.Forms.Label();
			this.lblEmail = new System.Windows.Forms.Label();
			// 
			// CloseButton
			// 
			this.CloseButton.Location = new System.Drawing.Point(88, 232);
			this.CloseButton.Size = new System.Drawing.Size(56, 24);
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.Close_Click);
			// 
			// lblAppName
			// 
			this.lblAppName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblAppName.Location = new System.Drawing.Point(8, 8);
			this.lblAppName.Size = new System.Drawing.Size(216, 16);
			this.lblAppName.Text = "PPC Tablet Designer version 3.0";
			// 
			// lblLeadProgrammer
			// 
			this.lblLeadProgrammer.Location = new System.Drawing.Point(16, 168);
			this.lblLeadProgrammer.Size = new System.Drawing.Size(200, 16);
			this.lblLeadProgrammer.Text = "Lead Programmer: Alex Morgan";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.Location = new System.Drawing.Point(8, 32);
			this.panel1.Size = new System.Drawing.Size(224, 2);
			// 
			// lblCopyright
			// 
			this.lblCopyright.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblCopyright.Location = new System.Drawing.Point(96, 88);
			this.lblCopyright.Size = new System.Drawing.Size(128, 48);
			this.lblCopyright.Text = "Copyright 2004-2005 \nAll rights reserved.";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 48);
			this.pictureBox1.Size = new System.Drawing.Size(72, 80);
			// 
			// lblCompanyName
			// 
			this.lblCompanyName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblCompanyName.Location = new System.Drawing.Point(96, 48);
			this.lblCompanyName.Size = new System.Drawing.Size(128, 32);
			this.lblCompanyName.Text = "Bluefield Software, LLC";
			// 
			// lblArchitect
			// 
			this.lblArchitect.Location = new System.Drawing.Point(16, 144);
			this.lblArchitect.Size = new System.Drawing.Size(176, 20);
			this.lblArchitect.Text = "Software Architect: Sam Carter";
			// 
			// lblWeb
			// 
			this.lblWeb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblWeb.Location = new System.Drawing.Point(16, 192);
			this.lblWeb.Size = new System.Drawing.Size(200, 20);
			this.lblWeb.Text = "Website: www.bluefield.example";
			// 
			// lblEmail
			// 
			this.lblEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblEmail.Location = new System.Drawing.Point(16, 208);
			this.lblEmail.Size = new System.Drawing.Size(208, 24);
			this.lblEmail.Text = "E-mail: support@bluefield.example";
			// 
			// About
			// 

			this.ControlBox=false;

			this.Controls.Add(this.lblCompanyName);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblWeb);
			this.Controls.Add(this.lblArchitect);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblLeadProgrammer);
			this.Controls.Add(this.lblAppName);
			this.Controls.Add(this.CloseButton);

			this.Text = "About";

		}

		private void Close_Click(object sender, EventArgs e)
		{
			this.Close();

		}

		/// <summary>
		/// Runs on every resize, including rotation, so the layout follows the screen each time.
		/// </summary>
		private void Form_Resize(object sender, System.EventArgs e)
		{		
			// Refreshes Coordinate.Mode from the current screen before it is read below.
			Coordinate.SetParameters();
	
			PositionComponents();
		}
		
		/// <summary>
		/// Every control gets an absolute location and size on each call, so repeated resizes with
		/// the same Mode give the same layout.
		/// </summary>
		private void PositionComponents()
		{
			// Any Mode other than "portrait" takes the landscape layout, including an unset one.
			if(Coordinate.Mode=="portrait")
			{
				// Apart from the lead programmer line, these match InitializeComponent, so going
				// back from landscape restores the designed layout.
				this.CloseButton.Location= new Point(88, 232);
				this.CloseButton.Size= new System.Drawing.Size(56,24);			
			
				this.lblAppName.Location=new Point(8, 8);
				this.lblAppName.Size=new Size(216,16);			
			
				// This portrait position puts the lead programmer line at 160, while
				// InitializeComponent uses 168.
				this.lblLeadProgrammer.Location=new Point(16, 160);
				this.lblLeadProgrammer.Size=new Size(200, 16);
			
				this.panel1.Location=new Point(8, 32);
				this.panel1.Size=new Size(224,2);
			
				this.lblCopyright.Location= new Point(96, 88);
				this.lblCopyright.Size=new Size(128, 48);
			
				this.pictureBox1.Location= new Point(16, 48);
				this.pictureBox1.Size=new Size(72, 80);
			
				this.lblCompanyName.Location= new Point(96, 48);
				this.lblCompanyName.Size= new Size(128, 32);

				this.lblArchitect.Location= new Point(16,144);
				this.lblArchitect.Size= new Size(176,20);			
			
				this.lblWeb.Location= new Point(16, 192);
				this.lblWeb.Size= new Size(200,20);
			
				this.lblEmail.Location= new Point(16,208);
				this.lblEmail.Size= new Size(208, 24);
			}
			else
			{		
				// Landscape spreads content wider: the divider grows to 270 and Close moves to the
				// lower right.
				this.lblCompanyName.Location= new Point(95, 40);
				// Company name drops to one 20-pixel line but widens to 195, sitting right of the
				// picture at x 95 with the text column below it.
				this.lblCompanyName.Size= new Size(195,20);
			
				this.lblEmail.Location= new Point(15, 150);
				this.lblEmail.Size=new Size(208, 24);

				this.lblWeb.Location= new Point(15,135);
				this.lblWeb.Size= new Size(200,20);
			
				this.lblArchitect.Location= new Point(95, 95);
				this.lblArchitect.Size= new Size(176,20);			
			
				this.pictureBox1.Location= new Point(15, 40);
				this.pictureBox1.Size=new Size(72, 80);
			
				this.lblCopyright.Location= new Point(95, 60);
				this.lblCopyright.Size=new Size(128, 35);
			
				this.panel1.Location=new Point(10, 30);
				this.panel1.Size=new Size(270,2);
			
				this.lblLeadProgrammer.Location=new Point(95, 112);
				this.lblLeadProgrammer.Size=new Size(200, 16);
			
				this.lblAppName.Location=new Point(10, 10);
				this.lblAppName.Size=new Size(216,16);

				// Close spans x 230 to 286, just past the divider's right end at 10+270=280.
				this.CloseButton.Location= new Point(230, 140);
				this.CloseButton.Size= new System.Drawing.Size(56,24);	
			}
		}
	}
}
