/*
 * A dialog shown after a profile is saved under a new name. It lets the user keep editing the
 * active workspace's profile or switch to the new one. The constructor fills both name labels.
 * Choosing the new profile passes its name to the shared profile selector.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PPCTablet.Client.Devices;
using PPCTablet.Client.UI;

namespace PPCTablet.Client
{
	public class AfterSaveAs:System.Windows.Forms.Form
	{
		// a form that is called after a "Save As" operation
		
		// the Prompt and two choices..
		private System.Windows.Forms.Label Prompt;
		private System.Windows.Forms.RadioButton EditCurrentProfile;
		private System.Windows.Forms.Label CurrentProfileName;
		private System.Windows.Forms.RadioButton EditNewProfile;
		private System.Windows.Forms.Label NewProfileName;
		
		public AfterSaveAs(string saveAsProfileName)
		{
			InitializeComponent();			
			
			// prepare the two choices				
			this.CurrentProfileName.Text=Global.ActiveWorkSpace.ProfileName;
			this.NewProfileName.Text=saveAsProfileName;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{			
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.Prompt = new System.Windows.Forms.Label();
			this.EditCurrentProfile = new System.Windows.Forms.RadioButton();
			this.CurrentProfileName = new System.Windows.Forms.Label();
			this.EditNewProfile = new System.Windows.Forms.RadioButton();
			this.NewProfileName = new System.Windows.Forms.Label();
			// 
			// Prompt
			// 
			this.Prompt.Location = new System.Drawing.Point(20, 15);
			this.Prompt.Size = new System.Drawing.Size(205, 45);
			this.Prompt.Text = "Your settings have been saved in a new profile. What would you like to do now?";
			// 
			// EditCurrentProfile
			// 
			this.EditCurrentProfile.Location = new System.Drawing.Point(15, 65);
			this.EditCurrentProfile.Size = new System.Drawing.Size(220, 20);
			this.EditCurrentProfile.Text = "Continue editing the current profile:";
			this.EditCurrentProfile.Click += new System.EventHandler(this.EditCurrentProfile_Click);
			// 
			// CurrentProfileName
			// 
			this.CurrentProfileName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.CurrentProfileName.Location = new System.Drawing.Point(35, 85);
			this.CurrentProfileName.Size = new System.Drawing.Size(190, 20);
			// 
			// EditNewProfile
			// 
			this.EditNewProfile.Location = new System.Drawing.Point(15, 105);
			this.EditNewProfile.Size = new System.Drawing.Size(220, 20);
			this.EditNewProfile.Text = "Switch to and edit the new profile:";
			this.EditNewProfile.Click += new System.EventHandler(this.EditNewProfile_Click);
			// 
			// NewProfileName
			// 
			this.NewProfileName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.NewProfileName.Location = new System.Drawing.Point(35, 130);
			this.NewProfileName.Size = new System.Drawing.Size(190, 20);
			// 
			// AfterSaveAs
			// 
			this.BackColor=Color.GhostWhite;
			this.ControlBox=false;
			this.Controls.Add(this.NewProfileName);
			this.Controls.Add(this.EditNewProfile);
			this.Controls.Add(this.CurrentProfileName);
			this.Controls.Add(this.EditCurrentProfile);
			this.Controls.Add(this.Prompt);
			this.Text="AfterSaveAs";
		}

		/// <summary>
		/// Keeping the current profile needs no work beyond closing the dialog.
		/// </summary>
		private void EditCurrentProfile_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void EditNewProfile_Click(object sender, System.EventArgs e)
		{
			// The shared selector is created on first use, and later callers reuse that instance.
			if(Global.ProfileSelector==null)
				Global.ProfileSelector=new SelectProfile();

			Global.ProfileSelector.SwitchProfile(this.NewProfileName.Text);

			this.Close();
		}
	}
}
