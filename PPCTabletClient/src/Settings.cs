/*
 * Edits X and Y sensitivity and rotation for the tablet and touchpad devices of the active
 * desktop. The constructor finds those devices by their "type" attribute, loads their current area
 * values into the track bars and rotation combo boxes, and disables the controls of any device
 * kind that is absent. Nothing reaches a device until OK, when SaveButton_Click searches the
 * devices again and pushes the control values through SetOptions; Cancel only closes. Rotation is
 * held in degrees on the devices and as a combo index here, where degrees equal index times 90.
 * Each resize recomputes Coordinate parameters and picks a portrait or landscape layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PPCTablet.Client.Devices;


namespace PPCTablet.Client
{
	/// <summary>
	/// Dialog for tablet and touchpad sensitivity and rotation.
	/// </summary>
	public class Settings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// These track bars run 0 to 100 (Minimum left at 0, Maximum set to 100 in
		/// InitializeComponent). The X/Y pairing follows the names, not the number suffix:
		/// trackBar4 is touchpad X and trackBar3 is touchpad Y.
		/// </summary>
		private System.Windows.Forms.TrackBar SensitivityX_tablet_trackBar1;
		private System.Windows.Forms.TrackBar SensitivityY_tablet_trackBar2;
        private System.Windows.Forms.TrackBar SensitivityY_touchpad_trackBar3;
        public System.Windows.Forms.TrackBar SensitivityX_touchpad_trackBar4;
        private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ComboBox Tablet_Rotation;
        private System.Windows.Forms.ComboBox Touchpad_Rotation;
        private System.Windows.Forms.Label lblRotation;
        private System.Windows.Forms.Label lblRotation2;
        private System.Windows.Forms.Button SaveButton;

		public Settings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Only the desktop at ActiveDesktopIndex is searched, so the form reads and writes
            // that desktop's devices alone.
            Desktop active_desktop =
                (Desktop)Global.ActiveWorkSpace.OpenedDesktops[
                Global.ActiveWorkSpace.ActiveDesktopIndex];

            Tablet        thisTablet = null;
            Touchpad      thisTouchpad = null;

            // When several devices share a type, each later match overwrites the variable, so the
            // form shows the values of the last one found.
            for (int i = 0 ; i < active_desktop.Devices.Count ; i++)
            {
                Device device = (Device)active_desktop.Devices[i];

                // String == compares the text exactly and is case-sensitive, and a device of any
                // other type is skipped. The cast assumes a device tagged "Tablet" really is a
                // Tablet; otherwise it throws InvalidCastException.
                if (device.DeviceConfig.Attributes["type"].Value
                    == "Tablet")
                {
                    thisTablet = (Tablet)device;
                }
                if (device.DeviceConfig.Attributes["type"].Value
                    == "Touchpad")
                {
                    thisTouchpad = (Touchpad)device;
                }

            }

            //noget med rotation...
            for (int i = 0; i < 4; i++)
            {
                
                // The items are the ints 0, 90, 180 and 270 in that order, so item i holds i*90
                // degrees. The /90 and *90 conversions below depend on this order.
                int degree = i*90;

                Tablet_Rotation.Items.Add(degree);
                Touchpad_Rotation.Items.Add(degree);
            }

            // The disabled controls keep their defaults, so Tablet_Rotation stays at SelectedIndex
            // -1. That value is never saved, because SaveButton_Click only writes to devices it
            // finds.
            if (thisTablet == null)
            {
                label1.Enabled = false;
                label2.Enabled = false;
                label5.Enabled = false;
                SensitivityY_tablet_trackBar2.Enabled = false;
                SensitivityX_tablet_trackBar1.Enabled = false;

                Tablet_Rotation.Enabled = false;
            }
            else
            {
                // Assigning a Value outside 0..100 throws ArgumentException, so the device
                // sensitivities must stay in that range.
                SensitivityX_tablet_trackBar1.Value = thisTablet.thisArea.XSensitivity;
                SensitivityY_tablet_trackBar2.Value = thisTablet.thisArea.YSensitivity;

                // Integer division maps degrees to an item, and Rotation must be 0, 90, 180 or
                // 270. For example, 270/90 = 3 selects the fourth item, 45 would silently select
                // index 0, and 360 gives 4, which is out of range and throws.
                Tablet_Rotation.SelectedIndex = thisTablet.thisArea.Rotation / 90;
            }

            if (thisTouchpad == null)
            {
                label3.Enabled = false;
                label4.Enabled = false;
                label6.Enabled = false;
                SensitivityX_touchpad_trackBar4.Enabled = false;
                SensitivityY_touchpad_trackBar3.Enabled = false;

                Touchpad_Rotation.Enabled=false;
            }
            else
            {
                // X goes to trackBar4 and Y goes to trackBar3, the reverse of the suffix order.
                SensitivityX_touchpad_trackBar4.Value = thisTouchpad.thisArea.XSensitivity;
                SensitivityY_touchpad_trackBar3.Value = thisTouchpad.thisArea.YSensitivity;

                Touchpad_Rotation.SelectedIndex = thisTouchpad.thisArea.Rotation / 90;
            }

            // The handler is attached last, so a Resize raised while InitializeComponent sets
            // ClientSize does not reach Form_Resize. Until the first later resize, the designer
            // layout stays in effect.
            Resize += new EventHandler(Form_Resize);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls in the same arrangement as the portrait branch of
		/// PositionComponents, except that the separator panels are 800 wide. The OK and Cancel
		/// click handlers are wired here.
		/// </summary>
		private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SensitivityX_tablet_trackBar1 = new System.Windows.Forms.TrackBar();
            this.SensitivityY_tablet_trackBar2 = new System.Windows.Forms.TrackBar();
            this.SensitivityY_touchpad_trackBar3 = new System.Windows.Forms.TrackBar();
            this.SensitivityX_touchpad_trackBar4 = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SaveButton = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.Tablet_Rotation = new System.Windows.Forms.ComboBox();
            this.Touchpad_Rotation = new System.Windows.Forms.ComboBox();
            this.lblRotation = new System.Windows.Forms.Label();
            this.lblRotation2 = new System.Windows.Forms.Label();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.Text = "X Sensitivity:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(120, 32);
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.Text = "Y Sensitivity:";
            // 
            // SensitivityX_tablet_trackBar1
            // 
            this.SensitivityX_tablet_trackBar1.Location = new System.Drawing.Point(0, 48);
            this.SensitivityX_tablet_trackBar1.Maximum = 100;
            this.SensitivityX_tablet_trackBar1.Size = new System.Drawing.Size(104, 24);
            this.SensitivityX_tablet_trackBar1.TickFrequency = 10;
            // 
            // SensitivityY_tablet_trackBar2
            // 
            this.SensitivityY_tablet_trackBar2.Location = new System.Drawing.Point(112, 48);
            this.SensitivityY_tablet_trackBar2.Maximum = 100;
            this.SensitivityY_tablet_trackBar2.Size = new System.Drawing.Size(104, 24);
            this.SensitivityY_tablet_trackBar2.TickFrequency = 10;
            // 
            // SensitivityY_touchpad_trackBar3
            // 
            this.SensitivityY_touchpad_trackBar3.Location = new System.Drawing.Point(112, 168);
            this.SensitivityY_touchpad_trackBar3.Maximum = 100;
            this.SensitivityY_touchpad_trackBar3.Size = new System.Drawing.Size(104, 24);
            this.SensitivityY_touchpad_trackBar3.TickFrequency = 10;
            // 
            // SensitivityX_touchpad_trackBar4
            // 
            this.SensitivityX_touchpad_trackBar4.Location = new System.Drawing.Point(0, 168);
            this.SensitivityX_touchpad_trackBar4.Maximum = 100;
            this.SensitivityX_touchpad_trackBar4.Size = new System.Drawing.Size(104, 24);
            this.SensitivityX_touchpad_trackBar4.TickFrequency = 10;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(120, 152);
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.Text = "Y Sensitivity:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 152);
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.Text = "X Sensitivity:";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Size = new System.Drawing.Size(96, 16);
            this.label5.Text = "Tablet Settings";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(8, 128);
            this.label6.Size = new System.Drawing.Size(120, 16);
            this.label6.Text = "Touchpad Settings";
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(64, 248);
            this.SaveButton.Size = new System.Drawing.Size(72, 32);
            this.SaveButton.Text = "OK";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(152, 248);
            this.Cancel.Size = new System.Drawing.Size(72, 32);
            this.Cancel.Text = "Cancel";
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 144);
            this.panel1.Size = new System.Drawing.Size(800, 1);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Black;
            this.panel3.Location = new System.Drawing.Point(0, 24);
            this.panel3.Size = new System.Drawing.Size(800, 1);
            // 
            // Tablet_Rotation
            // 
            this.Tablet_Rotation.Location = new System.Drawing.Point(72, 88);
            this.Tablet_Rotation.Size = new System.Drawing.Size(80, 22);
            // 
            // Touchpad_Rotation
            // 
            this.Touchpad_Rotation.Location = new System.Drawing.Point(72, 208);
            this.Touchpad_Rotation.Size = new System.Drawing.Size(80, 22);
            // 
            // lblRotation
            // 
            this.lblRotation.Location = new System.Drawing.Point(8, 88);
            this.lblRotation.Size = new System.Drawing.Size(56, 16);
            this.lblRotation.Text = "Rotation:";
            // 
            // lblRotation2
            // 
            this.lblRotation2.Location = new System.Drawing.Point(8, 208);
            this.lblRotation2.Size = new System.Drawing.Size(56, 24);
            this.lblRotation2.Text = "Rotation:";
            // 
            // Settings
            // 
            this.ClientSize = new System.Drawing.Size(240, 295);
            this.ControlBox = false;
            this.Controls.Add(this.Tablet_Rotation);
            this.Controls.Add(this.Touchpad_Rotation);
            this.Controls.Add(this.lblRotation2);
            this.Controls.Add(this.lblRotation);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.SensitivityY_touchpad_trackBar3);
            this.Controls.Add(this.SensitivityX_touchpad_trackBar4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.SensitivityY_tablet_trackBar2);
            this.Controls.Add(this.SensitivityX_tablet_trackBar1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Text = "Settings";

        }

        /// <summary>
        /// The desktop is scanned again instead of reusing the devices found by the constructor, so
        /// the values go to the devices present at click time. Every device of a matching type
        /// receives the same values.
        /// </summary>
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            Desktop active_desktop =
                (Desktop)Global.ActiveWorkSpace.OpenedDesktops[
                Global.ActiveWorkSpace.ActiveDesktopIndex];

            for (int i = 0 ; i < active_desktop.Devices.Count ; i++)
            {
                Device device = (Device)active_desktop.Devices[i];

                if (device.DeviceConfig.Attributes["type"].Value
                    == "Tablet")
                {
                    Tablet tablet = (Tablet)device;
                    // SelectedIndex * 90 turns the combo choice back into degrees; for example,
                    // index 2 becomes 180.
                    tablet.SetOptions(
                        this.SensitivityX_tablet_trackBar1.Value,
                        this.SensitivityY_tablet_trackBar2.Value,
                        this.Tablet_Rotation.SelectedIndex * 90);

                }
                if (device.DeviceConfig.Attributes["type"].Value
                    == "Touchpad")
                {
                    Touchpad touchpad = (Touchpad)device;
                    touchpad.SetOptions(
                        this.SensitivityX_touchpad_trackBar4.Value,
                        this.SensitivityY_touchpad_trackBar3.Value,
                        this.Touchpad_Rotation.SelectedIndex*90);
                }

            }
            // The form closes only after every SetOptions call has returned. If one throws, the
            // form stays open.
            this.Close();
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // The control values are simply dropped, since nothing was written to the devices
            // while the form was open.
            this.Close();
        }


        /// <summary>
        /// Runs on every Resize after construction. Coordinate.SetParameters is called before
        /// PositionComponents, which picks its layout from Coordinate.Mode.
        /// </summary>
        private void Form_Resize(object sender, EventArgs e)
        {
            Coordinate.SetParameters();

            PositionComponents();
        }

        private void PositionComponents()
        {
            // Only the exact string "portrait" selects this layout; any other Mode value,
            // including null, falls through to the landscape branch.
            if (Coordinate.Mode == "portrait")
            {
                this.label1.Location = new Point(8, 32);
                this.label1.Size = new Size(88, 16);

                this.label2.Location = new Point(120, 32);
                this.label2.Size = new Size(88, 16);

                this.SensitivityX_tablet_trackBar1.Location = new Point(0, 48);
                this.SensitivityX_tablet_trackBar1.Size = new Size(104, 24);

                this.SensitivityY_tablet_trackBar2.Location = new Point(112, 48);
                this.SensitivityY_tablet_trackBar2.Size = new Size(104, 24);

                this.SensitivityY_touchpad_trackBar3.Location = new Point(112, 168);
                this.SensitivityY_touchpad_trackBar3.Size = new Size(104, 24);

                this.SensitivityX_touchpad_trackBar4.Location = new Point(0, 168);
                this.SensitivityX_touchpad_trackBar4.Size = new Size(104, 24);

                this.label3.Location = new Point(120, 152);
                this.label3.Size = new Size(88, 16);

                this.label4.Location = new Point(8, 152);
                this.label4.Size = new Size(88, 16);

                this.label5.Location = new Point(8, 8);
                this.label5.Size = new Size(96, 16);

                this.label6.Location = new Point(8, 128);
                this.label6.Size = new Size(120, 16);

                this.SaveButton.Location = new Point(64, 248);
                this.SaveButton.Size = new Size(72, 32);

                this.Cancel.Location = new Point(152, 248);
                this.Cancel.Size = new Size(72, 32);

                this.panel1.Location = new Point(0, 144);
                // The separators match the 240-pixel width of the portrait client area. The
                // landscape branch widens them to 320.
                this.panel1.Size = new Size(240, 1);

                this.panel3.Location = new Point(0, 24);
                this.panel3.Size = new Size(240, 1);

                this.Tablet_Rotation.Location = new Point(72, 88);
                this.Tablet_Rotation.Size = new Size(80,22);

                this.Touchpad_Rotation.Location = new Point(72, 208);
                this.Touchpad_Rotation.Size = new Size(80,22);

                this.lblRotation.Location = new Point(8, 88);
                this.lblRotation.Size = new Size(56, 16);

                this.lblRotation2.Location = new Point(8, 208);
                this.lblRotation2.Size = new Size(56, 24);
            }
            else
            {
                // In landscape, the touchpad section moves up (sliders at y 128 instead of 168),
                // and the rotation label and combo move to a third column at x 224. OK and Cancel
                // move to y 160, ending at x 296, inside the 320-wide separators.
                this.label1.Location = new Point(8, 32);
                this.label1.Size = new Size(88, 16);

                this.label2.Location = new Point(120, 32);
                this.label2.Size = new Size(88, 16);

                this.SensitivityX_tablet_trackBar1.Location = new Point(0, 48);
                this.SensitivityX_tablet_trackBar1.Size = new Size(104, 24);

                this.SensitivityY_tablet_trackBar2.Location = new Point(112, 48);
                this.SensitivityY_tablet_trackBar2.Size = new Size(104, 24);

                this.SensitivityY_touchpad_trackBar3.Location = new Point(112, 128);
                this.SensitivityY_touchpad_trackBar3.Size = new Size(104, 24);

                this.SensitivityX_touchpad_trackBar4.Location = new Point(0, 128);
                this.SensitivityX_touchpad_trackBar4.Size = new Size(104, 24);

                this.label3.Location = new Point(120, 112);
                this.label3.Size = new Size(88, 16);

                this.label4.Location = new Point(8, 112);
                this.label4.Size = new Size(88, 16);

                this.label5.Location = new Point(8, 8);
                this.label5.Size = new Size(96, 16);

                this.label6.Location = new Point(8, 88);
                this.label6.Size = new Size(120, 16);

                this.SaveButton.Location = new Point(136, 160);
                this.SaveButton.Size = new Size(72, 32);

                this.Cancel.Location = new Point(224, 160);
                this.Cancel.Size = new Size(72, 32);

                this.panel1.Location = new Point(0, 104);
                this.panel1.Size = new Size(320, 1);

                this.panel3.Location = new Point(0, 24);
                this.panel3.Size = new Size(320, 1);

                this.Tablet_Rotation.Location = new Point(224,48);
                this.Tablet_Rotation.Size = new Size(80,22);

                this.Touchpad_Rotation.Location = new Point(224,128);
                this.Touchpad_Rotation.Size = new Size(80,22);

                this.lblRotation.Location = new Point(224, 32);
                this.lblRotation.Size = new Size(56, 16);

                this.lblRotation2.Location = new Point(224, 112);
                this.lblRotation2.Size = new Size(56, 24);

            }

        }
    }

}
