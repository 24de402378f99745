/*
 * Edits the ScrollbarArea mapped by the active desktop's control handle, with a single inverted
 * sensitivity slider. The constructor loads position, size and sensitivity. OK validates the four
 * text boxes, reverse-scales them through Coordinate, and passes them to SetProperties with X
 * sensitivity and rotation fixed at 0. It then refreshes the parent desktop's coordinates.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PPCTablet.Client {
	/// <summary>
	/// Default form for editing scrollbars.
	/// </summary>
  public class EditScrollbar : System.Windows.Forms.Form {		
		#region Controls
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar trbYSensitivity;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtTop;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtLeft;
		private System.Windows.Forms.Label label1;
		Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private PPCTablet.Client.UI.ScrollbarArea TargetComponent;
		private MainMenu mainMenu1;
		#endregion

		#region Constructor
		public EditScrollbar(bool IsAddingNewNavArea) {
			// Required for Windows Form Designer support
			InitializeComponent();

			// Load the current properties of the component.
			UserWorkSpace oWorkSpace = Global.ActiveWorkSpace;
			Desktop oDesktop = (Desktop)oWorkSpace.OpenedDesktops[oWorkSpace.ActiveDesktopIndex];			
      // Throws InvalidCastException if the mapped control is not a ScrollbarArea.
      TargetComponent = (PPCTablet.Client.UI.ScrollbarArea) oDesktop.ControlHandle.MappedControl;
			txtLeft.Text = TargetComponent.Left.ToString();
			txtTop.Text = TargetComponent.Top.ToString();
			txtWidth.Text = TargetComponent.Width.ToString();
			txtHeight.Text = TargetComponent.Height.ToString();
			// The slider shows 100 minus the stored value, so a YSensitivity of 30 puts it at 70;
			// a result outside 0 to 100 makes the assignment throw.
			trbYSensitivity.Value = 100 - TargetComponent.YSensitivity;

			if (IsAddingNewNavArea) {
				btnCancel.Visible = false;
				// A new scrollbar starts with the slider at 95, which OK saves as a sensitivity of
				// 5; this overrides the value loaded above.
				trbYSensitivity.Value = 95;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.label3 = new System.Windows.Forms.Label();
			this.trbYSensitivity = new System.Windows.Forms.TrackBar();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtTop = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtLeft = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			// 
			// label3
			// 
			label3.Location = new System.Drawing.Point(17, 88);
			label3.Size = new System.Drawing.Size(80, 20);
			label3.Text = "Sensitivity:";
			// 
			// trbYSensitivity
			// 
			this.trbYSensitivity.Location = new System.Drawing.Point(97, 80);
			this.trbYSensitivity.Maximum = 100;
			this.trbYSensitivity.Size = new System.Drawing.Size(128, 58);
			this.trbYSensitivity.TickFrequency = 10;
			// 
			// btnOK
			// 
			btnOK.Location = new System.Drawing.Point(88, 136);
			btnOK.Size = new System.Drawing.Size(65, 25);
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.Location = new System.Drawing.Point(160, 136);
			btnCancel.Size = new System.Drawing.Size(60, 25);
			btnCancel.Text = "Cancel";
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// txtHeight
			// 
			this.txtHeight.Location = new System.Drawing.Point(176, 45);
			this.txtHeight.Size = new System.Drawing.Size(40, 22);
			this.txtHeight.Text = "";
			// 
			// label8
			// 
			label8.Location = new System.Drawing.Point(126, 45);
			label8.Size = new System.Drawing.Size(55, 20);
			label8.Text = "Height:";
			// 
			// txtWidth
			// 
			this.txtWidth.Location = new System.Drawing.Point(176, 20);
			this.txtWidth.Size = new System.Drawing.Size(40, 22);
			this.txtWidth.Text = "";
			// 
			// label6
			// 
			label6.Location = new System.Drawing.Point(126, 20);
			label6.Size = new System.Drawing.Size(45, 20);
			label6.Text = "Width:";
			// 
			// txtTop
			// 
			this.txtTop.Location = new System.Drawing.Point(56, 45);
			this.txtTop.Size = new System.Drawing.Size(40, 22);
			this.txtTop.Text = "";
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(16, 45);
			label4.Size = new System.Drawing.Size(35, 20);
			label4.Text = "Top:";
			// 
			// txtLeft
			// 
			this.txtLeft.Location = new System.Drawing.Point(56, 20);
			this.txtLeft.Size = new System.Drawing.Size(40, 22);
			this.txtLeft.Text = "";
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(16, 20);
			label1.Size = new System.Drawing.Size(35, 20);
			label1.Text = "Left:";
			// 
			// Form1
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(label3);
			this.Controls.Add(this.trbYSensitivity);
			this.Controls.Add(btnOK);
			this.Controls.Add(btnCancel);
			this.Controls.Add(this.txtHeight);
			this.Controls.Add(label8);
			this.Controls.Add(this.txtWidth);
			this.Controls.Add(label6);
			this.Controls.Add(this.txtTop);
			this.Controls.Add(label4);
			this.Controls.Add(this.txtLeft);
			this.Controls.Add(label1);
			this.Menu = this.mainMenu1;
			this.Text = "Edit Scrollbar";

		}		
		#endregion			

		#region Events
		/// <summary>
		/// Validate the user input and update the properties.
		/// </summary>		
		private void btnOK_Click(object sender, System.EventArgs e) {
			// Validate input.
			string Msg = "";
			// Same digits-only check as the nav-area form; all failures are reported together and
			// nothing is saved.
			if (!Global.IsInteger(txtLeft.Text)) {
				Msg += "* 'Left' needs to be an integer.\n";
			}
			if (!Global.IsInteger(txtTop.Text)) {
				Msg += "* 'Top' needs to be an integer.\n";
			}
			if (!Global.IsInteger(txtWidth.Text)) {
				Msg += "* 'Width' needs to be an integer.\n";
			}
			if (!Global.IsInteger(txtHeight.Text)) {
				Msg += "* 'Height' needs to be an integer.\n";
			}
			if (Msg != "") {
				MessageBox.Show(Msg);
				return;
			}

			// Set the properties of the component.
			int nLeft = Coordinate.ReverseScaleX(Convert.ToInt32(txtLeft.Text));
			int nTop = Coordinate.ReverseScaleY(Convert.ToInt32(txtTop.Text));
			int nWidth = Coordinate.ReverseScaleX(Convert.ToInt32(txtWidth.Text));
			int nHeight = Coordinate.ReverseScaleY(Convert.ToInt32(txtHeight.Text));
			int nXSensitivity = 0;
			// Undoes the inversion from the constructor, so slider 70 saves 30. X sensitivity and
			// rotation are always passed as 0.
			int nYSensitivity = 100 - trbYSensitivity.Value;
			TargetComponent.SetProperties(nLeft, nTop, nWidth, nHeight, nXSensitivity, nYSensitivity, 0);


			// Refresh the coordinates.
			this.Hide();
			// Refresh runs after the new values are stored and while the form is hidden.
			TargetComponent.ParentDevice.ParentDesktop.ControlHandle.RefreshCoordinates();
			this.Close();
		}	

		/// <summary>
		/// Cancel the changes and close the form.
		/// </summary>		
		private void btnCancel_Click (object sender, System.EventArgs e) {
			// Closes without calling SetProperties.
			this.Close();
		}
		#endregion
	}
}
