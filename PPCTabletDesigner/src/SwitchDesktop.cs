/*
 * Shows the desktops of the active workspace in a list and makes the chosen one the visible,
 * active desktop when OK is pressed. A list position is used directly as an index into
 * OpenedDesktops, so the two must stay in the same order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PPCTablet.Client
{
	/// <summary>
	/// Lets the user switch to another desktop of the active workspace.
	/// </summary>
	public class SwitchDesktop : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListBox DesktopList;
		private System.Windows.Forms.Label label1;


		public SwitchDesktop()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			for (int i = 0; i < Global.ActiveWorkSpace.OpenedDesktops.Count; i++)
			{
				Desktop d = (Desktop)Global.ActiveWorkSpace.OpenedDesktops[i];
				// Entries are numbered from 1, so the desktop at index 0 appears as "1: " followed
				// by its description.
				DesktopList.Items.Add((i+1).ToString() + ": " + d.Description);
			}
			// Preselecting the active desktop makes OK with no change a no-op.
			DesktopList.SelectedIndex = Global.ActiveWorkSpace.ActiveDesktopIndex;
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
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.DesktopList = new System.Windows.Forms.ListBox();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(60, 130);
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(145, 130);
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 15);
			this.label1.Size = new System.Drawing.Size(150, 20);
			this.label1.Text = "Switch to which desktop?";
			// 
			// DesktopList
			// 
			this.DesktopList.Location = new System.Drawing.Point(15, 35);
			this.DesktopList.Size = new System.Drawing.Size(210, 72);
			// 
			// SwitchDesktop
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.DesktopList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Text = "Switch Desktop";

		}




		private void btnOK_Click(object sender, System.EventArgs e)
		{
			UserWorkSpace currentWorkSpace = Global.ActiveWorkSpace;
			int newDesktopIndex = DesktopList.SelectedIndex;
			int activeDesktopIndex = currentWorkSpace.ActiveDesktopIndex;

			// Picking the desktop already shown just closes the form.
			if (newDesktopIndex != activeDesktopIndex)
			{
				((Desktop)currentWorkSpace.OpenedDesktops[newDesktopIndex]).Visible = true;
				((Desktop)currentWorkSpace.OpenedDesktops[activeDesktopIndex]).Visible = false;
				// The index is updated only after the visibility swap, so the old index still
				// names the desktop being hidden.
				currentWorkSpace.ActiveDesktopIndex = newDesktopIndex;
				
				Desktop previousDesktop = currentWorkSpace.OpenedDesktops[activeDesktopIndex] as Desktop;
				// The previous desktop's ControlHandle is hidden as well as the desktop itself.
				previousDesktop.ControlHandle.Visible = false;

			}

			// close
			Close();

		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// close
			Close();
		}
	}
}
