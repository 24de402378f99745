/*
 * Loads the active desktop's description, grid sizes and snap setting into editable fields, then
 * checks the input when OK is pressed. Only if every check passes are the values written back
 * through one Desktop.SetProperties call. Cancel, when shown, closes without writing anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
namespace PPCTablet.Client
{
	/// <summary>
	/// Dialog for the active desktop's description and snap-to-grid settings.
	/// </summary>
	public class EditDesktop : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtXGrid;
		private System.Windows.Forms.TextBox txtYGrid;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox chkSnapToGrid;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.MainMenu mainMenu2;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Set once in the constructor, so OK writes to the desktop that was active when the dialog
		/// opened.
		/// </summary>
		private Desktop TargetDesktop;

		/// <summary>
		/// Fields start from the active desktop and its control handle's current grid values.
		/// </summary>
		public EditDesktop(bool IsAddingNewDesktop)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			UserWorkSpace wspace = Global.ActiveWorkSpace;
			// If the entry is not a Desktop, the cast throws, and nothing in this constructor
			// catches it.
			TargetDesktop = (Desktop)wspace.OpenedDesktops[wspace.ActiveDesktopIndex]; 

			this.txtDescription.Text = TargetDesktop.Description;
			// The grid values are read from the control handle but saved through the desktop's
			// SetProperties, not written to the handle here.
			this.txtXGrid.Text  = TargetDesktop.ControlHandle.GridX.ToString();
			this.txtYGrid.Text  = TargetDesktop.ControlHandle.GridY.ToString();
			this.chkSnapToGrid.Checked = TargetDesktop.ControlHandle.SnappedToGrid;

			// When a new desktop is being added, Cancel is hidden, so the dialog can only be left
			// through OK and its checks.
			if (IsAddingNewDesktop == true) this.btnCancel.Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.txtXGrid = new System.Windows.Forms.TextBox();
			this.txtYGrid = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.chkSnapToGrid = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.mainMenu2 = new System.Windows.Forms.MainMenu();
			this.btnCancel = new System.Windows.Forms.Button();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 10);
			this.label1.Size = new System.Drawing.Size(169, 20);
			this.label1.Text = "Description of This Desktop:";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(16, 30);
			this.txtDescription.Size = new System.Drawing.Size(208, 22);
			this.txtDescription.Text = "";
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 70);
			this.label2.Size = new System.Drawing.Size(74, 20);
			this.label2.Text = "X Grid Size:";
			// 
			// txtXGrid
			// 
			this.txtXGrid.Location = new System.Drawing.Point(90, 65);
			this.txtXGrid.Size = new System.Drawing.Size(32, 22);
			this.txtXGrid.Text = "";
			// 
			// txtYGrid
			// 
			this.txtYGrid.Location = new System.Drawing.Point(90, 95);
			this.txtYGrid.Size = new System.Drawing.Size(32, 22);
			this.txtYGrid.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(15, 100);
			this.label3.Size = new System.Drawing.Size(70, 20);
			this.label3.Text = "Y Grid Size:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(125, 100);
			this.label4.Size = new System.Drawing.Size(40, 20);
			this.label4.Text = "pixels";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(125, 70);
			this.label5.Size = new System.Drawing.Size(40, 20);
			this.label5.Text = "pixels";
			// 
			// chkSnapToGrid
			// 
			this.chkSnapToGrid.Location = new System.Drawing.Point(15, 130);
			this.chkSnapToGrid.Size = new System.Drawing.Size(215, 20);
			this.chkSnapToGrid.Text = "Snap to grid when resizing controls";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(85, 160);
			this.btnOK.Size = new System.Drawing.Size(65, 25);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(155, 160);
			this.btnCancel.Size = new System.Drawing.Size(65, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// EditDesktop
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkSnapToGrid);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtYGrid);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtXGrid);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu2;
			this.Text = "Edit Desktop";

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string ErrorMessage = "";

			// Grid sizes are only checked to be integers, so zero or negative values pass.
			if (Global.IsInteger(this.txtXGrid.Text) == false)
				ErrorMessage += "* 'X Grid' needs to be an integer.\n";
			if (Global.IsInteger(this.txtYGrid.Text) == false)
				ErrorMessage += "* 'Y Grid' needs to be an integer.\n";
			// Description must contain a non-space character, but the untrimmed text is what gets
			// saved.
			if (this.txtDescription.Text.Trim() == "")
				ErrorMessage += "* 'Description' is required.\n";

			// Returning leaves the dialog open with the user's entries intact, so they can correct
			// them and press OK again.
			if (ErrorMessage != "")
			{
				MessageBox.Show(ErrorMessage);
				return;
			}

			// All four settings are applied in one call, and only after every check has passed.
			TargetDesktop.SetProperties(this.txtDescription.Text, Convert.ToInt32(this.txtXGrid.Text), Convert.ToInt32(this.txtYGrid.Text), this.chkSnapToGrid.Checked);
			this.Close();
		}

		/// <summary>
		/// Nothing is copied to the desktop before OK succeeds, so closing here discards every
		/// edit.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
