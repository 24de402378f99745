/*
 * Edits the NavArea mapped by the active desktop's control handle. The constructor copies that
 * component's left, top, width, height, X and Y sensitivities and rotation into the inputs. OK
 * checks the four text boxes, reverse-scales them through Coordinate and hands all seven values to
 * SetProperties, then refreshes the parent desktop's coordinates. Each resize moves the OK and
 * Cancel buttons for the current mode, and choosing a rotation loads a matching preview picture.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PPCTablet.Client {
	/// <summary>
	/// Default form for editing navigation areas.
	/// </summary>
  public class EditNavArea : System.Windows.Forms.Form {		
		#region Controls
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtLeft;
		private System.Windows.Forms.TextBox txtTop;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label8;
		Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		/// <summary>
		/// Set once in the constructor; the initial values are read from it and the edited ones are
		/// written back to it.
		/// </summary>
		private PPCTablet.Client.UI.NavArea TargetComponent;
		private MainMenu mainMenu1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TrackBar trbXSensitivity;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar trbYSensitivity;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox selRotation;
		private System.Windows.Forms.PictureBox pictureBox1;
		#endregion
		
		#region Constructor
		public EditNavArea(bool IsAddingNewNavArea) {
			// Required for Windows Form Designer support
			InitializeComponent();

			// Load the current properties of the component.
			UserWorkSpace oWorkSpace = Global.ActiveWorkSpace;
			Desktop oDesktop = (Desktop)oWorkSpace.OpenedDesktops[oWorkSpace.ActiveDesktopIndex];			
      // The mapped control must be a NavArea, otherwise the cast throws InvalidCastException
      // before any input is filled.
      TargetComponent = (PPCTablet.Client.UI.NavArea) oDesktop.ControlHandle.MappedControl;
			txtLeft.Text = TargetComponent.Left.ToString();
			txtTop.Text = TargetComponent.Top.ToString();
			txtWidth.Text = TargetComponent.Width.ToString();
			txtHeight.Text = TargetComponent.Height.ToString();
			// Both track bars run from 0 to 100, so a stored sensitivity outside that range makes
			// these assignments throw.
			trbXSensitivity.Value =TargetComponent.XSensitivity;
			trbYSensitivity.Value = TargetComponent.YSensitivity;
			selRotation.Text = TargetComponent.Rotation.ToString();

			if (IsAddingNewNavArea) {
				// Adding a new area hides Cancel; as the form has no control box, OK is then the
				// only button that closes it.
				btnCancel.Visible = false;
			}

			// Subscribe to resize events.
			this.Resize += new EventHandler(Form_Resize); 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtLeft = new System.Windows.Forms.TextBox();
			this.txtTop = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.trbXSensitivity = new System.Windows.Forms.TrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.trbYSensitivity = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.selRotation = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(15, 10);
			label1.Size = new System.Drawing.Size(35, 20);
			label1.Text = "Left:";
			// 
			// txtLeft
			// 
			txtLeft.Location = new System.Drawing.Point(55, 10);
			txtLeft.Size = new System.Drawing.Size(40, 20);
			txtLeft.Text = "";
			// 
			// txtTop
			// 
			txtTop.Location = new System.Drawing.Point(55, 35);
			txtTop.Size = new System.Drawing.Size(40, 20);
			txtTop.Text = "";
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(15, 35);
			label4.Size = new System.Drawing.Size(35, 20);
			label4.Text = "Top:";
			// 
			// txtWidth
			// 
			txtWidth.Location = new System.Drawing.Point(175, 10);
			txtWidth.Size = new System.Drawing.Size(40, 20);
			txtWidth.Text = "";
			// 
			// label6
			// 
			label6.Location = new System.Drawing.Point(125, 10);
			label6.Size = new System.Drawing.Size(45, 20);
			label6.Text = "Width:";
			// 
			// txtHeight
			// 
			txtHeight.Location = new System.Drawing.Point(175, 35);
			txtHeight.Size = new System.Drawing.Size(40, 20);
			txtHeight.Text = "";
			// 
			// label8
			// 
			label8.Location = new System.Drawing.Point(125, 35);
			label8.Size = new System.Drawing.Size(55, 20);
			label8.Text = "Height:";
			// 
			// btnCancel
			// 
			btnCancel.Location = new System.Drawing.Point(155, 185);
			btnCancel.Size = new System.Drawing.Size(60, 25);
			btnCancel.Text = "Cancel";
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			btnOK.Location = new System.Drawing.Point(85, 185);
			btnOK.Size = new System.Drawing.Size(65, 25);
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// trbXSensitivity
			// 
			this.trbXSensitivity.Location = new System.Drawing.Point(96, 64);
			this.trbXSensitivity.Maximum = 100;
			this.trbXSensitivity.Size = new System.Drawing.Size(128, 45);
			this.trbXSensitivity.TickFrequency = 10;
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(16, 72);
			label2.Size = new System.Drawing.Size(80, 20);
			label2.Text = "X Sensitivity:";
			// 
			// label3
			// 
			label3.Location = new System.Drawing.Point(16, 112);
			label3.Size = new System.Drawing.Size(80, 20);
			label3.Text = "Y Sensitivity:";
			// 
			// trbYSensitivity
			// 
			this.trbYSensitivity.Location = new System.Drawing.Point(96, 104);
			this.trbYSensitivity.Maximum = 100;
			this.trbYSensitivity.Size = new System.Drawing.Size(128, 45);
			this.trbYSensitivity.TickFrequency = 10;
			// 
			// label5
			// 
			label5.Location = new System.Drawing.Point(16, 152);
			label5.Size = new System.Drawing.Size(64, 20);
			label5.Text = "Rotation:";
			// 
			// selRotation
			// 
			this.selRotation.Items.Add("0");
			this.selRotation.Items.Add("90");
			this.selRotation.Items.Add("180");
			this.selRotation.Items.Add("270");
			this.selRotation.Location = new System.Drawing.Point(80, 152);
			this.selRotation.Size = new System.Drawing.Size(72, 21);
			this.selRotation.SelectedIndexChanged += new System.EventHandler(this.selRotation_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(160, 152);
			this.pictureBox1.Size = new System.Drawing.Size(20, 20);
			// 
			// Form1
			//
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.selRotation);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.trbYSensitivity);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.trbXSensitivity);
			this.Controls.Add(this.txtHeight);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.txtWidth);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtTop);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtLeft);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Text = "Edit Properties";

			// Subscribe to load form event
			this.Load += new System.EventHandler(this.EditNavArea_Load);

		}		
		#endregion		

		#region Events
		/// <summary>
		/// Cancel changes and close the form.
		/// </summary>		
		private void btnCancel_Click(object sender, System.EventArgs e) {
			this.Close();
		}		

		/// <summary>
		/// Validate the user input and update the properties.
		/// </summary>		
		private void btnOK_Click(object sender, System.EventArgs e) {
			// Validate input.
			string Msg = "";
			// IsInteger accepts only non-empty runs of the digits 0 to 9, so '-5', '+5' or ' 5'
			// fail; each failing box adds its own line to Msg.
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
			// Any failure shows all collected messages in one box and leaves the form open with
			// the inputs untouched.
			if (Msg != "") {
				MessageBox.Show(Msg);
				return;
			}

			// Set the properties of the component.
			int nLeft = Coordinate.ReverseScaleX(Convert.ToInt32(txtLeft.Text));
			int nTop = Coordinate.ReverseScaleY(Convert.ToInt32(txtTop.Text));
			int nWidth = Coordinate.ReverseScaleX(Convert.ToInt32(txtWidth.Text));
			// Width scales like left and height like top. A digit string beyond Int32 range passes
			// IsInteger but makes Convert.ToInt32 throw OverflowException.
			int nHeight = Coordinate.ReverseScaleY(Convert.ToInt32(txtHeight.Text));
			int nXSensitivity = trbXSensitivity.Value;
			int nYSensitivity = trbYSensitivity.Value;
			// Rotation is not checked above; its text is one of the items 0, 90, 180 and 270, or
			// the value loaded in the constructor.
			int nRotation = Convert.ToInt32(selRotation.Text);
			TargetComponent.SetProperties(nLeft, nTop, nWidth, nHeight, nXSensitivity, nYSensitivity, nRotation);

			// Refresh the coordinates.
			this.Hide();
			// Runs after SetProperties has stored the new values and while the form is hidden.
			TargetComponent.ParentDevice.ParentDesktop.ControlHandle.RefreshCoordinates();
			this.Close();
		}	
		
		/// <summary>
		/// This event is raised to reposition all of the components of the form in the event that the 
		/// window has changed sizes.  This event should on be raised when the InputPanel is loaded.
		/// </summary>
		private void Form_Resize(object sender, EventArgs e) {
			// The components will be relocated.
			Coordinate.SetParameters();
			// SetParameters runs first so that PositionComponents reads Coordinate state updated
			// for the new size.
			this.PositionComponents();
		}

		/// <summary>
		/// Reposition all of the components of the form.
		/// </summary>		
		private void PositionComponents() {
			// Portrait keeps the button places set in InitializeComponent; any other mode moves
			// both buttons up to y 150 and to the right, and narrows OK to 60.
			if (Coordinate.Mode == "portrait") {
				btnCancel.Location = new System.Drawing.Point(155, 185);
				btnCancel.Size = new System.Drawing.Size(60, 25);
				btnOK.Location = new System.Drawing.Point(85, 185);
				btnOK.Size = new System.Drawing.Size(65, 25);
			} else {
				btnCancel.Location = new System.Drawing.Point(235, 150);
				btnCancel.Size = new System.Drawing.Size(60, 25);
				btnOK.Location = new System.Drawing.Point(165, 150);
				btnOK.Size = new System.Drawing.Size(60, 25);
			}

		}

		/// <summary>
		/// Change the image preview when the rotation is changed.
		/// </summary>
		private void selRotation_SelectedIndexChanged(object sender, EventArgs e) {
			string ImageFile = "PDA";
			// Builds the file name: '0' gives PDA.gif, '90' gives PDA90.gif, '270' gives
			// PDA270.gif; the Bitmap constructor throws if that file is not in Global.AppFolder.
			if (selRotation.SelectedItem.ToString() != "0") {
				ImageFile +=selRotation.SelectedItem;
			}
			ImageFile += ".gif";

			pictureBox1.Image = new Bitmap(System.IO.Path.Combine(Global.AppFolder, ImageFile));
		}

		#endregion

		private void EditNavArea_Load(object sender, System.EventArgs e)
		{
		}
	}
}
