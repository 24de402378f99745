/*
 * Shows a property dialog for the button currently mapped by the active desktop's control handle,
 * and defines a small value/text pair used to fill its action list. The constructor reads the
 * target button from the global workspace and copies its position, size and label fields into text
 * boxes. It then builds action choices from the button's configuration name. OK validates every
 * field, reverse-scales the typed coordinates, writes them to the button through SetProperties and
 * asks the parent desktop's control handle to refresh its coordinates before closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using PPCTablet.Client.UI;
namespace PPCTablet.Client
{
	public class EditButton : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtLeft;
		private System.Windows.Forms.TextBox txtTop;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.TextBox txtLabelText;
		private System.Windows.Forms.TextBox txtLabelImage;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Set once in the constructor from the active desktop's mapped control, and written back
		/// only in btnOK_Click.
		/// </summary>
		private UI.Button TargetComponent;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ComboBox selMappedValue;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;

		public EditButton(bool IsAddingNewButton)
		{
			SelectProfile.ShowWaitCursor(true);
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				UserWorkSpace wspace = Global.ActiveWorkSpace;
				Desktop deskObj = (Desktop)wspace.OpenedDesktops[wspace.ActiveDesktopIndex]; 

				this.TargetComponent = (UI.Button)deskObj.ControlHandle.MappedControl;
				this.txtLeft.Text = this.TargetComponent.Left.ToString();
				this.txtTop.Text = this.TargetComponent.Top.ToString();
				this.txtWidth.Text = this.TargetComponent.Width.ToString();
				this.txtHeight.Text = this.TargetComponent.Height.ToString();
				this.txtLabelText.Text = this.TargetComponent.LabelText;
				this.txtLabelImage.Text = this.TargetComponent.LabelImage;

				// When a new button is being added, Cancel is hidden so the dialog can only be
				// left through OK.
				if (IsAddingNewButton == true) this.btnCancel.Visible = false;

				//Prepare mapped values combo box
				ArrayList items = new ArrayList();
				// This blank entry has the value "", which btnOK_Click treats as no action
				// selected.
				items.Add(new MenuItem("", ""));
				int c;
				switch (this.TargetComponent.CompConfig.Name)
				{
					case "desktopButton":		//Desktop button
						// Desktop buttons get one entry per opened desktop, numbered from 1. For
						// example, 3 desktops give the values "1", "2" and "3", shown as "Desktop
						// #1" to "Desktop #3". Config names not listed here keep only the blank
						// entry.
						for (c = 1; c <= Global.ActiveWorkSpace.OpenedDesktops.Count; c++)
						{
							items.Add(new MenuItem(c.ToString(), "Desktop #" + c.ToString()));
						}						
						break;
					case "tabletButton":		//Tablet button
						items.Add(new MenuItem("CLEAR", "Clear Screen"));
						items.Add(new MenuItem("SET", "Set Coordinates"));
						break;
					case "touchpadButton":
					case "touchpadButtonLock":
						items.Add(new MenuItem("L", "Left Button"));
						items.Add(new MenuItem("R", "Right Button"));
						break;				
				}
	
				this.selMappedValue.DataSource = items;
				this.selMappedValue.DisplayMember = "ItemText";
				this.selMappedValue.ValueMember = "ItemValue";
				// Runs after DataSource and ValueMember are set, so the entry whose ItemValue
				// equals the button's current mapped value is preselected.
				this.selMappedValue.SelectedValue = this.TargetComponent.MappedValue;

			}
			catch
			{

			}
			finally
			{
				// Runs whether or not setup threw, so the wait cursor is always cleared.
				SelectProfile.ShowWaitCursor(false);
			}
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
			this.txtLeft = new System.Windows.Forms.TextBox();
			this.txtTop = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtLabelText = new System.Windows.Forms.TextBox();
			this.txtLabelImage = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.selMappedValue = new System.Windows.Forms.ComboBox();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 10);
			this.label1.Size = new System.Drawing.Size(35, 20);
			this.label1.Text = "Left:";
			// 
			// txtLeft
			// 
			this.txtLeft.Location = new System.Drawing.Point(55, 10);
			this.txtLeft.Size = new System.Drawing.Size(40, 22);
			this.txtLeft.Text = "";
			// 
			// txtTop
			// 
			this.txtTop.Location = new System.Drawing.Point(55, 35);
			this.txtTop.Size = new System.Drawing.Size(40, 22);
			this.txtTop.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(15, 35);
			this.label4.Size = new System.Drawing.Size(35, 20);
			this.label4.Text = "Top:";
			// 
			// txtWidth
			// 
			this.txtWidth.Location = new System.Drawing.Point(175, 10);
			this.txtWidth.Size = new System.Drawing.Size(40, 22);
			this.txtWidth.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(125, 10);
			this.label6.Size = new System.Drawing.Size(45, 20);
			this.label6.Text = "Width:";
			// 
			// txtHeight
			// 
			this.txtHeight.Location = new System.Drawing.Point(175, 35);
			this.txtHeight.Size = new System.Drawing.Size(40, 22);
			this.txtHeight.Text = "";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(125, 35);
			this.label8.Size = new System.Drawing.Size(55, 20);
			this.label8.Text = "Height:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(15, 70);
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.Text = "Label Text:";
			// 
			// txtLabelText
			// 
			this.txtLabelText.Location = new System.Drawing.Point(100, 70);
			this.txtLabelText.Size = new System.Drawing.Size(120, 22);
			this.txtLabelText.Text = "";
			// 
			// txtLabelImage
			// 
			this.txtLabelImage.Location = new System.Drawing.Point(100, 95);
			this.txtLabelImage.Size = new System.Drawing.Size(120, 22);
			this.txtLabelImage.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(15, 95);
			this.label3.Size = new System.Drawing.Size(85, 20);
			this.label3.Text = "Label Image:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(15, 120);
			this.label5.Size = new System.Drawing.Size(85, 20);
			this.label5.Text = "Button Action:";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(155, 155);
			this.btnCancel.Size = new System.Drawing.Size(65, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(85, 155);
			this.btnOK.Size = new System.Drawing.Size(65, 25);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// selMappedValue
			// 
			this.selMappedValue.Location = new System.Drawing.Point(100, 120);
			this.selMappedValue.Size = new System.Drawing.Size(120, 22);
			// 
			// EditButton
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.ControlBox = false;
			this.Controls.Add(this.selMappedValue);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.txtLabelImage);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtLabelText);
			this.Controls.Add(this.label2);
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

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string ErrorMessage = "";

			if (Global.IsInteger(this.txtLeft.Text) == false)
				ErrorMessage += "* 'Left' needs to be an integer.\n";
			if (Global.IsInteger(this.txtTop.Text) == false)
				ErrorMessage += "* 'Top' needs to be an integer.\n";
			if (Global.IsInteger(this.txtWidth.Text) == false)
				ErrorMessage += "* 'Width' needs to be an integer.\n";
			if (Global.IsInteger(this.txtHeight.Text) == false)
				ErrorMessage += "* 'Height' needs to be an integer.\n";
			// A button needs at least a text or an image label. Only both empty is rejected.
			if (this.txtLabelText.Text == "" && this.txtLabelImage.Text == "")
				ErrorMessage += "* Please specify either 'Label Text' or 'Label Image'.\n";
			if (this.selMappedValue.SelectedValue.ToString() == "")
				ErrorMessage += "* Please select a button action.\n";

			// Every failed check is gathered into one message so the user sees all problems at
			// once. Nothing is written to the button while any remain.
			if (ErrorMessage != "")
			{
				MessageBox.Show(ErrorMessage);
				return;
			}

			// Horizontal values pass through ReverseScaleX and vertical values through
			// ReverseScaleY before being stored. Convert.ToInt32 is reached only after IsInteger
			// has accepted all four fields.
			int Left    = Coordinate.ReverseScaleX(Convert.ToInt32(this.txtLeft.Text));
			int Top   = Coordinate.ReverseScaleY(Convert.ToInt32(this.txtTop.Text));
			int Width  = Coordinate.ReverseScaleX(Convert.ToInt32(this.txtWidth.Text));
			int Height = Coordinate.ReverseScaleY(Convert.ToInt32(this.txtHeight.Text));

			this.TargetComponent.SetProperties(Left, Top, Width, Height, this.txtLabelText.Text, this.txtLabelImage.Text, this.selMappedValue.SelectedValue.ToString());
			this.Hide();

			// Called after the new properties are set, so the desktop's control handle recomputes
			// from the updated button.
			this.TargetComponent.ParentDevice.ParentDesktop.ControlHandle.RefreshCoordinates();

			this.Close();

		}
	}

	/// <summary>
	/// Pairs a stored value with display text for the action combo box. ItemValue becomes the
	/// button's mapped value, and ItemText is what the list shows.
	/// </summary>
	public class MenuItem
	{
		private string itemValue;
		private string itemText;

		public MenuItem(string sValue, string sText)
		{
			itemValue = sValue;
			itemText  = sText;
		}

		public string ItemValue
		{
			get { return itemValue; }
		}

		public string ItemText
		{
			get { return itemText; }
		}
	}
}
