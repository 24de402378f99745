/*
 * Edits one on-screen key button of the active desktop in a two-tab Windows CE form. The first tab
 * edits position, size and label. The second tab records a key sequence into MappedValue as FC
 * (down) and FD (up) tokens. Tokens come from physical keystrokes, caught through KeyPreview in
 * OnKeyDown/OnKeyUp, and from on-screen special-key buttons. The IsAltDown, IsControlDown and
 * IsShiftDown flags are shared by the key overrides, FixCtrlShiftSequence and btnRelease_Click to
 * decide which release tokens to append. Save validates the fields, converts them with the reverse
 * scaling, calls SetProperties on the target and refreshes the desktop's coordinates before
 * closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PPCTablet.Client.UI;
using Button = System.Windows.Forms.Button;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
	public class EditKeyButton : System.Windows.Forms.Form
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
		private System.Windows.Forms.Button btnRecord;
		private System.Windows.Forms.TextBox txtLabelText;
		private System.Windows.Forms.TextBox txtLabelImage;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label8;
        
        /// <summary>
        /// The button being edited, resolved in the constructor. Save writes into it, and both
        /// Cancel paths only use it to reach the desktop for a coordinate refresh.
        /// </summary>
        private KeyButton TargetComponent;
        private System.Windows.Forms.MainMenu mainMenu1;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        /// <summary>
        /// The key sequence as space-separated three-part tokens. It starts as the target's
        /// existing mapping, is emptied when recording starts, and is passed back to SetProperties
        /// on Save.
        /// </summary>
        private string MappedValue;
        /// <summary>
        /// Created in the constructor rather than InitializeComponent. Its pressed look is flipped
        /// back by SwitchPressedState wherever Alt is released.
        /// </summary>
        private StickyButton btnAlt;
        /// <summary>
        /// Gates OnKeyDown/OnKeyUp and mirrors KeyPreview. Only btnRecord_Click toggles it.
        /// </summary>
        private bool IsRecording;
        private Button Del;
        /// <summary>
        /// Set only by btnAlt_Click. It is cleared by the next qualifying key-up, by
        /// FixCtrlShiftSequence or by btnRelease_Click.
        /// </summary>
        private bool IsAltDown;
        private bool IsControlDown;
        private Button Esc;
        private Button Ins;
        private Button PgU;
        private Button PgD;
        private Button Home;
        private Button End;
        private Button F1;
        private Button F2;
        private Button F3;
        private Button F4;
        private Button F5;
        private Button F6;
        private Button F7;
        private Button F8;
        private Button F9;
        private Button F10;
        private Button F11;
        private Button F12;
        private TabControl tbcKeyButton;
        private TabPage tabButton;
        private TabPage tabCommands;
        private Button btnCancel2;
        private Button btnNextStep;
        private Button btnWait;
        private Panel panel4;
        private Button btnRelease;
        /// <summary>
        /// Tracks a held Shift seen through OnKeyDown/OnKeyUp, so btnRelease_Click knows whether to
        /// append a Shift release.
        /// </summary>
        private bool IsShiftDown;
        private Label lblWarning;

		public EditKeyButton(bool IsAddingNewButton)
		{		
			// The wait cursor stays up during loading. The finally block hides it on both success
			// and failure.
			SelectProfile.ShowWaitCursor(true);

            try
            {
			    InitializeComponent();

                // Placed on the Commands tab at (8,68), directly under Esc at (8,48), with the
                // same font and width as Esc.
                btnAlt=new StickyButton();
                btnAlt.Font=new Font("Tahoma",7,FontStyle.Regular);
                btnAlt.Location=new Point(8,68);
                btnAlt.Size=new Size(40,20);
                btnAlt.Text="Alt";
                btnAlt.Click+=new EventHandler(this.btnAlt_Click);
                this.tabCommands.Controls.Add(this.btnAlt);
			 
                // The target is the control mapped by the active desktop's handle, cast to
                // KeyButton. Any exception in this block is swallowed. The finally block still
                // clears the wait cursor.
                UserWorkSpace CurrentUserWorkSpace=Global.ActiveWorkSpace;
                Desktop CurrentDesktop=(Desktop)CurrentUserWorkSpace.OpenedDesktops[CurrentUserWorkSpace.ActiveDesktopIndex];
                TargetComponent=(KeyButton)CurrentDesktop.ControlHandle.MappedControl;
            
                // Fields show the button's current on-screen values. Save converts them back
                // through the reverse scaling.
                this.txtLeft.Text=TargetComponent.Left.ToString();
                this.txtTop.Text=TargetComponent.Top.ToString();
                this.txtWidth.Text=TargetComponent.Width.ToString();
                this.txtHeight.Text=TargetComponent.Height.ToString();
                this.txtLabelText.Text=TargetComponent.LabelText;
                this.txtLabelImage.Text=TargetComponent.LabelImage;
                // Because the sequence is seeded from the target, saving without ever recording
                // writes the existing mapping back unchanged.
                this.MappedValue=TargetComponent.MappedValue;
                this.IsRecording=false;
                this.IsAltDown=false;
                this.IsControlDown=false;
                this.IsShiftDown=false;

                // When adding a new button, both Cancel buttons are hidden, leaving Save as the
                // only way out.
                if (IsAddingNewButton)
                {
                    this.btnCancel.Visible=false;
                    this.btnCancel2.Visible=false;
                }
            
                // Subscribed last, after the fields are loaded.
                this.Resize+=new EventHandler(this.Form_Resize);
            }
            catch
            {
            }

            finally
            {
                SelectProfile.ShowWaitCursor(false);
            }
        }

		/// <summary>
		/// Nothing of its own is released here. Disposal is left entirely to the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			
			base.Dispose( disposing );
		}

		
		/// <summary>
		/// The designer layout matches the portrait arrangement that PositionComponents restores.
		/// Save and the Commands-tab Cancel sit on the Commands tab, so Save is reached through
		/// Next Step or the tab header.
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
			this.label2 = new System.Windows.Forms.Label();
			this.btnRecord = new System.Windows.Forms.Button();
			this.txtLabelText = new System.Windows.Forms.TextBox();
			this.txtLabelImage = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.Del = new System.Windows.Forms.Button();
			this.Esc = new System.Windows.Forms.Button();
			this.Ins = new System.Windows.Forms.Button();
			this.PgU = new System.Windows.Forms.Button();
			this.PgD = new System.Windows.Forms.Button();
			this.Home = new System.Windows.Forms.Button();
			this.End = new System.Windows.Forms.Button();
			this.F1 = new System.Windows.Forms.Button();
			this.F2 = new System.Windows.Forms.Button();
			this.F3 = new System.Windows.Forms.Button();
			this.F4 = new System.Windows.Forms.Button();
			this.F5 = new System.Windows.Forms.Button();
			this.F6 = new System.Windows.Forms.Button();
			this.F7 = new System.Windows.Forms.Button();
			this.F8 = new System.Windows.Forms.Button();
			this.F9 = new System.Windows.Forms.Button();
			this.F10 = new System.Windows.Forms.Button();
			this.F11 = new System.Windows.Forms.Button();
			this.F12 = new System.Windows.Forms.Button();
			this.lblWarning = new System.Windows.Forms.Label();
			this.btnWait = new System.Windows.Forms.Button();
			this.tbcKeyButton = new System.Windows.Forms.TabControl();
			this.tabButton = new System.Windows.Forms.TabPage();
			this.btnNextStep = new System.Windows.Forms.Button();
			this.btnCancel2 = new System.Windows.Forms.Button();
			this.tabCommands = new System.Windows.Forms.TabPage();
			this.btnRelease = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(35, 20);
			this.label1.Text = "Left:";
			// 
			// txtLeft
			// 
			this.txtLeft.Location = new System.Drawing.Point(48, 8);
			this.txtLeft.Size = new System.Drawing.Size(40, 21);
			this.txtLeft.Text = "";
			// 
			// txtTop
			// 
			this.txtTop.Location = new System.Drawing.Point(48, 32);
			this.txtTop.Size = new System.Drawing.Size(40, 21);
			this.txtTop.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 32);
			this.label4.Size = new System.Drawing.Size(35, 20);
			this.label4.Text = "Top:";
			// 
			// txtWidth
			// 
			this.txtWidth.Location = new System.Drawing.Point(168, 8);
			this.txtWidth.Size = new System.Drawing.Size(40, 21);
			this.txtWidth.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(112, 8);
			this.label6.Size = new System.Drawing.Size(45, 20);
			this.label6.Text = "Width:";
			// 
			// txtHeight
			// 
			this.txtHeight.Location = new System.Drawing.Point(168, 32);
			this.txtHeight.Size = new System.Drawing.Size(40, 21);
			this.txtHeight.Text = "";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(112, 32);
			this.label8.Size = new System.Drawing.Size(55, 20);
			this.label8.Text = "Height:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.Text = "Label Text:";
			// 
			// btnRecord
			// 
			this.btnRecord.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnRecord.Location = new System.Drawing.Point(88, 8);
			this.btnRecord.Size = new System.Drawing.Size(128, 25);
			this.btnRecord.Text = "Start Recording";
			this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
			// 
			// txtLabelText
			// 
			this.txtLabelText.Location = new System.Drawing.Point(88, 64);
			this.txtLabelText.Size = new System.Drawing.Size(120, 21);
			this.txtLabelText.Text = "";
			// 
			// txtLabelImage
			// 
			this.txtLabelImage.Location = new System.Drawing.Point(88, 88);
			this.txtLabelImage.Size = new System.Drawing.Size(120, 21);
			this.txtLabelImage.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 88);
			this.label3.Size = new System.Drawing.Size(85, 20);
			this.label3.Text = "Label Image:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 8);
			this.label5.Size = new System.Drawing.Size(85, 20);
			this.label5.Text = "Key strokes:";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(152, 192);
			this.btnCancel.Size = new System.Drawing.Size(64, 25);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(80, 192);
			this.btnOK.Size = new System.Drawing.Size(64, 25);
			this.btnOK.Text = "Save";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
			// 
			// Del
			// 
			this.Del.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.Del.Location = new System.Drawing.Point(112, 116);
			this.Del.Size = new System.Drawing.Size(32, 20);
			this.Del.Text = "Del";
			this.Del.Click += new System.EventHandler(this.Del_Click);
			// 
			// Esc
			// 
			this.Esc.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.Esc.Location = new System.Drawing.Point(8, 48);
			this.Esc.Size = new System.Drawing.Size(40, 20);
			this.Esc.Text = "Esc";
			this.Esc.Click += new System.EventHandler(this.Esc_Click);
			// 
			// Ins
			// 
			this.Ins.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.Ins.Location = new System.Drawing.Point(112, 96);
			this.Ins.Size = new System.Drawing.Size(32, 20);
			this.Ins.Text = "Ins";
			this.Ins.Click += new System.EventHandler(this.Ins_Click);
			// 
			// PgU
			// 
			this.PgU.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.PgU.Location = new System.Drawing.Point(176, 96);
			this.PgU.Size = new System.Drawing.Size(40, 20);
			this.PgU.Text = "Pg Up";
			this.PgU.Click += new System.EventHandler(this.PgU_Click);
			// 
			// PgD
			// 
			this.PgD.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.PgD.Location = new System.Drawing.Point(176, 116);
			this.PgD.Size = new System.Drawing.Size(40, 20);
			this.PgD.Text = "Pg Dn";
			this.PgD.Click += new System.EventHandler(this.PgD_Click);
			// 
			// Home
			// 
			this.Home.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.Home.Location = new System.Drawing.Point(144, 96);
			this.Home.Size = new System.Drawing.Size(32, 20);
			this.Home.Text = "Home";
			this.Home.Click += new System.EventHandler(this.Home_Click);
			// 
			// End
			// 
			this.End.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.End.Location = new System.Drawing.Point(144, 116);
			this.End.Size = new System.Drawing.Size(32, 20);
			this.End.Text = "End";
			this.End.Click += new System.EventHandler(this.End_Click);
			// 
			// F1
			// 
			this.F1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F1.Location = new System.Drawing.Point(72, 48);
			this.F1.Size = new System.Drawing.Size(24, 20);
			this.F1.Text = "F1";
			this.F1.Click += new System.EventHandler(this.F1_Click);
			// 
			// F2
			// 
			this.F2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F2.Location = new System.Drawing.Point(96, 48);
			this.F2.Size = new System.Drawing.Size(24, 20);
			this.F2.Text = "F2";
			this.F2.Click += new System.EventHandler(this.F2_Click);
			// 
			// F3
			// 
			this.F3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F3.Location = new System.Drawing.Point(120, 48);
			this.F3.Size = new System.Drawing.Size(24, 20);
			this.F3.Text = "F3";
			this.F3.Click += new System.EventHandler(this.F3_Click);
			// 
			// F4
			// 
			this.F4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F4.Location = new System.Drawing.Point(144, 48);
			this.F4.Size = new System.Drawing.Size(24, 20);
			this.F4.Text = "F4";
			this.F4.Click += new System.EventHandler(this.F4_Click);
			// 
			// F5
			// 
			this.F5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F5.Location = new System.Drawing.Point(168, 48);
			this.F5.Size = new System.Drawing.Size(24, 20);
			this.F5.Text = "F5";
			this.F5.Click += new System.EventHandler(this.F5_Click);
			// 
			// F6
			// 
			this.F6.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F6.Location = new System.Drawing.Point(192, 48);
			this.F6.Size = new System.Drawing.Size(24, 20);
			this.F6.Text = "F6";
			this.F6.Click += new System.EventHandler(this.F6_Click);
			// 
			// F7
			// 
			this.F7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F7.Location = new System.Drawing.Point(72, 68);
			this.F7.Size = new System.Drawing.Size(24, 20);
			this.F7.Text = "F7";
			this.F7.Click += new System.EventHandler(this.F7_Click);
			// 
			// F8
			// 
			this.F8.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F8.Location = new System.Drawing.Point(96, 68);
			this.F8.Size = new System.Drawing.Size(24, 20);
			this.F8.Text = "F8";
			this.F8.Click += new System.EventHandler(this.F8_Click);
			// 
			// F9
			// 
			this.F9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F9.Location = new System.Drawing.Point(120, 68);
			this.F9.Size = new System.Drawing.Size(24, 20);
			this.F9.Text = "F9";
			this.F9.Click += new System.EventHandler(this.F9_Click);
			// 
			// F10
			// 
			this.F10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F10.Location = new System.Drawing.Point(144, 68);
			this.F10.Size = new System.Drawing.Size(24, 20);
			this.F10.Text = "F10";
			this.F10.Click += new System.EventHandler(this.F10_Click);
			// 
			// F11
			// 
			this.F11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F11.Location = new System.Drawing.Point(168, 68);
			this.F11.Size = new System.Drawing.Size(24, 20);
			this.F11.Text = "F11";
			this.F11.Click += new System.EventHandler(this.F11_Click);
			// 
			// F12
			// 
			this.F12.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.F12.Location = new System.Drawing.Point(192, 68);
			this.F12.Size = new System.Drawing.Size(24, 20);
			this.F12.Text = "F12";
			this.F12.Click += new System.EventHandler(this.F12_Click);
			// 
			// lblWarning
			// 
			this.lblWarning.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblWarning.ForeColor = System.Drawing.Color.Red;
			this.lblWarning.Location = new System.Drawing.Point(8, 140);
			this.lblWarning.Size = new System.Drawing.Size(225, 40);
			this.lblWarning.Text = "Do not use \"gestures\" on virtual input panel to enter capital letters or special " +
				"characters. Use the above special keys when needed.";
			// 
			// btnWait
			// 
			this.btnWait.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.btnWait.Location = new System.Drawing.Point(8, 96);
			this.btnWait.Size = new System.Drawing.Size(64, 20);
			this.btnWait.Text = "Wait 1 sec";
			this.btnWait.Click += new System.EventHandler(this.btnWait_Click);
			// 
			// tbcKeyButton
			// 
			this.tbcKeyButton.Controls.Add(this.tabButton);
			this.tbcKeyButton.Controls.Add(this.tabCommands);
			this.tbcKeyButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
			this.tbcKeyButton.SelectedIndex = 0;
			this.tbcKeyButton.Size = new System.Drawing.Size(240, 272);
			// 
			// tabButton
			// 
			this.tabButton.Controls.Add(this.btnNextStep);
			this.tabButton.Controls.Add(this.btnCancel2);
			this.tabButton.Controls.Add(this.txtLabelImage);
			this.tabButton.Controls.Add(this.label1);
			this.tabButton.Controls.Add(this.txtLeft);
			this.tabButton.Controls.Add(this.label4);
			this.tabButton.Controls.Add(this.txtWidth);
			this.tabButton.Controls.Add(this.label6);
			this.tabButton.Controls.Add(this.txtHeight);
			this.tabButton.Controls.Add(this.label2);
			this.tabButton.Controls.Add(this.txtLabelText);
			this.tabButton.Controls.Add(this.label3);
			this.tabButton.Controls.Add(this.label8);
			this.tabButton.Controls.Add(this.txtTop);
			this.tabButton.Location = new System.Drawing.Point(4, 4);
			this.tabButton.Size = new System.Drawing.Size(232, 244);
			this.tabButton.Text = "Button";
			// 
			// btnNextStep
			// 
			this.btnNextStep.Location = new System.Drawing.Point(120, 120);
			this.btnNextStep.Size = new System.Drawing.Size(88, 25);
			this.btnNextStep.Text = "Next Step >";
			this.btnNextStep.Click += new System.EventHandler(this.btnNextStep_Click);
			// 
			// btnCancel2
			// 
			this.btnCancel2.Location = new System.Drawing.Point(16, 120);
			this.btnCancel2.Size = new System.Drawing.Size(65, 25);
			this.btnCancel2.Text = "Cancel";
			this.btnCancel2.Click += new System.EventHandler(this.btnCancel2_Click);
			// 
			// tabCommands
			// 
			this.tabCommands.Controls.Add(this.btnRelease);
			this.tabCommands.Controls.Add(this.panel4);
			this.tabCommands.Controls.Add(this.F10);
			this.tabCommands.Controls.Add(this.F11);
			this.tabCommands.Controls.Add(this.btnCancel);
			this.tabCommands.Controls.Add(this.lblWarning);
			this.tabCommands.Controls.Add(this.btnWait);
			this.tabCommands.Controls.Add(this.PgU);
			this.tabCommands.Controls.Add(this.btnRecord);
			this.tabCommands.Controls.Add(this.btnOK);
			this.tabCommands.Controls.Add(this.F4);
			this.tabCommands.Controls.Add(this.F5);
			this.tabCommands.Controls.Add(this.Del);
			this.tabCommands.Controls.Add(this.Esc);
			this.tabCommands.Controls.Add(this.F12);
			this.tabCommands.Controls.Add(this.F9);
			this.tabCommands.Controls.Add(this.Home);
			this.tabCommands.Controls.Add(this.Ins);
			this.tabCommands.Controls.Add(this.PgD);
			this.tabCommands.Controls.Add(this.F2);
			this.tabCommands.Controls.Add(this.F3);
			this.tabCommands.Controls.Add(this.End);
			this.tabCommands.Controls.Add(this.F6);
			this.tabCommands.Controls.Add(this.F7);
			this.tabCommands.Controls.Add(this.F8);
			this.tabCommands.Controls.Add(this.F1);
			this.tabCommands.Controls.Add(this.label5);
			this.tabCommands.Location = new System.Drawing.Point(4, 4);
			this.tabCommands.Size = new System.Drawing.Size(232, 244);
			this.tabCommands.Text = "Commands";
			// 
			// btnRelease
			// 
			this.btnRelease.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.btnRelease.Location = new System.Drawing.Point(8, 116);
			this.btnRelease.Size = new System.Drawing.Size(64, 20);
			this.btnRelease.Text = "Release All";
			this.btnRelease.Click += new System.EventHandler(this.btnRelease_Click);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.Black;
			this.panel4.Location = new System.Drawing.Point(0, 40);
			this.panel4.Size = new System.Drawing.Size(800, 1);
			// 
			// EditKeyButton
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.ControlBox = false;
			this.Controls.Add(this.tbcKeyButton);
			this.Menu = this.mainMenu1;
			this.Text = "Edit Properties";

		}

		/// <summary>
		/// Closes without touching the target's properties, so any edits and any recorded sequence
		/// are discarded. The coordinate refresh still runs between Hide and Close.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			TargetComponent.ParentDevice.ParentDesktop.ControlHandle.RefreshCoordinates();
            this.Close();
		}

		/// <summary>
		/// All validation errors are collected and shown in a single message. Nothing is saved
		/// unless every field passes.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Check if valid

			string ErrorMessage="";

			// Each failing check appends its own bullet line, so several problems are reported
			// together in one message.
			if (!Global.IsInteger(this.txtLeft.Text))
			{
				ErrorMessage+="* 'Left' needs to be an integer.\n"; 
			}

			if (!Global.IsInteger(this.txtTop.Text))
			{
				ErrorMessage+="* 'Top' needs to be an integer.\n";
			}

			if (!Global.IsInteger(this.txtWidth.Text))
			{
				ErrorMessage+="* 'Width' needs to be an integer.\n"; 
			}

			if (!Global.IsInteger(this.txtHeight.Text))
			{
				ErrorMessage+="* 'Height' needs to be an integer.\n"; 
			}

			// At least one of label text or label image must be non-empty.
			if (this.txtLabelText.Text=="" && this.txtLabelImage.Text=="")
			{
				ErrorMessage+="* Please specify either 'Label Text' or 'Label Image'.\n"; 
			}

			// An empty message means every check passed. Otherwise the user sees the list and the
			// form stays open with all field values kept.
			if (ErrorMessage!="")
			{
				MessageBox.Show(ErrorMessage);
				return;
			}

			// Save Properties

			int Left=Coordinate.ReverseScaleX(Convert.ToInt32(this.txtLeft.Text));
			// Top and Height use the Y scale, while Left and Width use the X scale.
			int Top=Coordinate.ReverseScaleY(Convert.ToInt32(this.txtTop.Text));
			int Width=Coordinate.ReverseScaleX(Convert.ToInt32(this.txtWidth.Text));
			int Height=Coordinate.ReverseScaleY(Convert.ToInt32(this.txtHeight.Text));
			
			// Receives the reverse-scaled geometry, both label fields as typed, and MappedValue,
			// which is either the original mapping or the newly recorded sequence.
			TargetComponent.SetProperties(Left,Top,Width,Height,this.txtLabelText.Text,this.txtLabelImage.Text,this.MappedValue);
			// Hidden before the coordinate refresh and closed only after it.
			this.Hide();
			TargetComponent.ParentDevice.ParentDesktop.ControlHandle.RefreshCoordinates();
            this.Close();
		}

		private void btnRecord_Click(object sender, System.EventArgs e)
		{

			// Starting a recording discards the previous sequence. Save and Cancel stay disabled
			// until recording stops, so a half-recorded sequence cannot be saved from this tab.
			this.IsRecording=!this.IsRecording;
			// KeyPreview lets the form's key overrides see keystrokes before the focused control
			// does, and only while recording.
			this.KeyPreview=this.IsRecording;

			if (this.IsRecording)
			{
				// A new recording always starts from an empty sequence, so HandleKeyDown writes
				// its first token without a leading space.
				this.MappedValue="";
				this.btnRecord.Text="Stop Recording";
				this.btnOK.Enabled=false;
				this.btnCancel.Enabled=false;
				// Showing the input panel raises EnabledChanged, which shrinks the tab control so
				// the panel does not cover it.
				this.inputPanel1.Enabled=true;
			}
			else
			{
				this.btnRecord.Text="Start Recording";
				this.btnOK.Enabled=true;
				this.btnCancel.Enabled=true;
				this.inputPanel1.Enabled=false;
			}
			// Focus returns to the form so the next keystroke is captured by the overrides rather
			// than the Record button.
			this.Focus();
		}

		/// <summary>
		/// Appends a key-down token "FC &lt;hex&gt; &lt;hex&gt;", with the code written twice in
		/// lowercase hex and no padding. Code 65 gives "FC 41 41" and code 9 gives "FC 9 9". A
		/// separating space is added only when the sequence already has content, so it never starts
		/// with a blank.
		/// </summary>
		private void HandleKeyDown(int code)
		{
			if (this.MappedValue=="")
			{
				this.MappedValue+="FC "+Convert.ToString(code,16)+" "+Convert.ToString(code,16);
			}
			else
			{
				this.MappedValue+=" FC "+Convert.ToString(code,16)+" "+Convert.ToString(code,16);
			}
		}

		/// <summary>
		/// Runs after each special key. Alt gets an explicit FD token and its button is switched
		/// back. Ctrl and Shift only have their flags cleared, with no FD appended here. When the
		/// input panel is up, it is toggled off and on to reset its modifier keys.
		/// </summary>
		private void FixCtrlShiftSequence()
		{
			if (this.IsAltDown)
			{
				// With Alt held, pressing F4 yields FC(Alt) FC(F4) FD(F4) FD(Alt). The Alt release
				// follows the special key's own down and up tokens.
				this.MappedValue+=" FD "+Convert.ToString(KeyCodes.VK_MENU,16)+" "+Convert.ToString(KeyCodes.VK_MENU,16);
				this.btnAlt.SwitchPressedState();
				this.IsAltDown=false;
			}

			if (this.inputPanel1.Enabled)
			{
				if (this.IsControlDown || this.IsShiftDown)
				{
					// Hide and Show the ipc to refresh keys
					this.inputPanel1.Enabled=false;
					this.inputPanel1.Enabled=true;
					this.IsControlDown=this.IsShiftDown=false;
				}
			}

			// All three flags end cleared, so the next special key starts with no modifier state.
			this.IsControlDown=this.IsAltDown=this.IsShiftDown=false;
		}

		/// <summary>
		/// Mirror of HandleKeyDown using "FD" to mark a key-up. A full key press is therefore
		/// recorded as an FC token followed by an FD token with the same code.
		/// </summary>
		private void HandleKeyUp(int code)
		{
			if (this.MappedValue=="")
			{
				this.MappedValue+="FD "+Convert.ToString(code,16)+" "+Convert.ToString(code,16);
			}
			else
			{
				this.MappedValue+=" FD "+Convert.ToString(code,16)+" "+Convert.ToString(code,16);
			}
		}

		/// <summary>
		/// While recording, every key, modifiers included, is appended to the sequence. The flags
		/// only track whether Ctrl or Shift is currently held.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// When not recording, keys get normal handling and nothing is appended to the
			// sequence.
			if (!this.IsRecording)
			{
				base.OnKeyDown(e);
				return;
			}
			if ((int)e.KeyCode==KeyCodes.VK_CONTROL)
			{
				this.IsControlDown=true;
			}
			if ((int)e.KeyCode==KeyCodes.VK_SHIFT)
			{
				this.IsShiftDown=true;
			}
			// Modifier keys are appended like any other key, so Shift then A records FC(Shift)
			// FC(A) before their key-ups.
			this.HandleKeyDown((int)e.KeyCode);
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!this.IsRecording)
			{
				base.OnKeyUp(e);
				return;
			}
			if ((int)e.KeyCode==KeyCodes.VK_CONTROL)
			{
				this.IsControlDown=false;
			}
			if ((int)e.KeyCode==KeyCodes.VK_SHIFT)
			{
				this.IsShiftDown=false;
			}
			// The key's own FD is appended before the Alt check below, which keeps the Alt release
			// after it.
			this.HandleKeyUp((int)e.KeyCode);

			// A held Alt ends with the first key-up that is not one of these two codes. Those two
			// pass through without releasing Alt. The release token is appended after the key's
			// own FD, and the Alt button's pressed look is switched back.
			if (this.IsAltDown && (int)e.KeyCode!=KeyCodes.VK_CONTROL && (int)e.KeyCode!=KeyCodes.VK_SHIFT)
			{
				this.HandleKeyUp(KeyCodes.VK_MENU);
				this.IsAltDown=false;
				this.btnAlt.SwitchPressedState();
			}
			
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Records Alt down but does not release it. Release happens on the next qualifying key-up
		/// in OnKeyUp, or in FixCtrlShiftSequence or btnRelease_Click.
		/// </summary>
		private void btnAlt_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_MENU);
			this.IsAltDown=true;
			this.Focus();
		}

		private void Del_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_DELETE);
			HandleKeyUp(KeyCodes.VK_DELETE);
			FixCtrlShiftSequence();
			// Focus goes back to the form so later keystrokes reach OnKeyDown/OnKeyUp instead of
			// the clicked button.
			this.Focus();
		}

		/// <summary>
		/// Same four steps as Del: down token, up token, modifier cleanup, refocus. The function
		/// keys below repeat this with their own codes.
		/// </summary>
		private void Esc_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_ESCAPE);
			HandleKeyUp(KeyCodes.VK_ESCAPE);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void Ins_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_INSERT);
			HandleKeyUp(KeyCodes.VK_INSERT);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void PgU_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_PRIOR);
			HandleKeyUp(KeyCodes.VK_PRIOR);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void PgD_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_NEXT);
			HandleKeyUp(KeyCodes.VK_NEXT);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void Home_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_HOME);
			HandleKeyUp(KeyCodes.VK_HOME);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void End_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_END);
			HandleKeyUp(KeyCodes.VK_END);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F1_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F1);
			HandleKeyUp(KeyCodes.VK_F1);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F2_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F2);
			HandleKeyUp(KeyCodes.VK_F2);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F3_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F3);
			HandleKeyUp(KeyCodes.VK_F3);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F4_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F4);
			HandleKeyUp(KeyCodes.VK_F4);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F5_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F5);
			HandleKeyUp(KeyCodes.VK_F5);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F6_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F6);
			HandleKeyUp(KeyCodes.VK_F6);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F7_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F7);
			HandleKeyUp(KeyCodes.VK_F7);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F8_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F8);
			HandleKeyUp(KeyCodes.VK_F8);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F9_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F9);
			HandleKeyUp(KeyCodes.VK_F9);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F10_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F10);
			HandleKeyUp(KeyCodes.VK_F10);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F11_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F11);
			HandleKeyUp(KeyCodes.VK_F11);
			FixCtrlShiftSequence();
			this.Focus();
		}

		private void F12_Click(object sender, System.EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F12);
			HandleKeyUp(KeyCodes.VK_F12);
			FixCtrlShiftSequence();
			this.Focus();
		}

		/// <summary>
		/// The pause is recorded as a lone key-down of VK_F19 with no matching key-up.
		/// </summary>
		private void btnWait_Click(object sender, System.EventArgs e)
		{
			// FixCtrlShiftSequence is not called, so a held Alt or modifier stays down across the
			// wait.
			this.HandleKeyDown(KeyCodes.VK_F19);
			this.Focus();
		}

		/// <summary>
		/// Behaves like btnCancel_Click but lives on the Button tab. Both Cancel buttons are hidden
		/// when a new button is being added.
		/// </summary>
		private void btnCancel2_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			TargetComponent.ParentDevice.ParentDesktop.ControlHandle.RefreshCoordinates();
            this.Close();
		}

		/// <summary>
		/// Same checks as Save, so the Next Step button only opens the Commands tab when the first
		/// tab is valid.
		/// </summary>
		private void btnNextStep_Click(object sender, System.EventArgs e)
		{
			// Check if valid

			string ErrorMessage="";

			if (!Global.IsInteger(this.txtLeft.Text))
			{
				ErrorMessage+="* 'Left' needs to be an integer.\n";
			}

			if (!Global.IsInteger(this.txtTop.Text))
			{
				ErrorMessage+="* 'Top' needs to be an integer.\n";
			}

			if (!Global.IsInteger(this.txtWidth.Text))
			{
				ErrorMessage+="* 'Width' needs to be an integer.\n";
			}

			if (!Global.IsInteger(this.txtHeight.Text))
			{
				ErrorMessage+="* 'Height' needs to be an integer.\n";
			}

			if (this.txtLabelText.Text=="" && this.txtLabelImage.Text=="")
			{
				ErrorMessage+="* Please specify either 'Label Text' or 'Label Image'.\n";
			}

			if (ErrorMessage!="")
			{
				MessageBox.Show(ErrorMessage);
				return;
			}

			// Index 1 is the Commands tab, the second page added to tbcKeyButton.
			this.tbcKeyButton.SelectedIndex=1;
		}

		/// <summary>
		/// Scaling parameters are recalculated before relaying out, since PositionComponents
		/// branches on Coordinate.Mode.
		/// </summary>
		private void Form_Resize(object sender, EventArgs e)
		{
			Coordinate.SetParameters();
			PositionComponents();
		}

		/// <summary>
		/// The portrait branch restores the designer layout, except that Wait and Release All are
		/// 56 wide instead of 64. Landscape widens the tab control to 296x215 and moves the keys
		/// into a single row at y=90.
		/// </summary>
		private void PositionComponents()
		{
			// Any mode other than exactly "portrait" takes the landscape branch. Esc, Alt, F1 to
			// F12 and the Record button are never repositioned in either branch.
			if (Coordinate.Mode=="portrait")
			{
				this.tbcKeyButton.Size=new Size(240,272);

				this.btnWait.Location=new Point(8,96);
				this.btnWait.Size=new Size(56,20);
				this.btnRelease.Location=new Point(8,116);
				this.btnRelease.Size=new Size(56,20);
				
				this.End.Location=new Point(144,116);
				this.End.Size=new Size(32,20);
				this.Home.Location=new Point(144,96);
				this.Home.Size=new Size(32,20);

				this.PgD.Location=new Point(176,116);
				this.PgD.Size=new Size(40,20);
				this.PgU.Location=new Point(176,96);
				this.PgU.Size=new Size(40,20);
				
				this.Ins.Location=new Point(112,96);
				this.Ins.Size=new Size(32,20);
				this.Del.Location=new Point(112,116);
				this.Del.Size=new Size(32,20);

				this.lblWarning.Location=new Point(8,140);
				this.lblWarning.Size=new Size(225,40);

				this.btnOK.Location=new Point(80,192);
				this.btnOK.Size=new Size(64,25);
				this.btnCancel.Location=new Point(152,192);
				this.btnCancel.Size=new Size(64,25);
				
			}
			else
			{
				// Landscape order along y=90, left to right: Ins 8, Del 40, Home 80, End 112, Pg
				// Up 152, Pg Dn 192. Wait and Release All move to the right column at x=224.
				this.tbcKeyButton.Size=new Size(296,215);

				this.btnWait.Location=new Point(224,48);
				this.btnWait.Size=new Size(56,20);
				this.btnRelease.Location=new Point(224,68);
				this.btnRelease.Size=new Size(56,20);
				
				this.End.Location=new Point(112,90);
				this.End.Size=new Size(32,20);
				this.Home.Location=new Point(80,90);
				this.Home.Size=new Size(32,20);
				
				this.PgD.Location=new Point(192,90);
				this.PgD.Size=new Size(40,20);
				this.PgU.Location=new Point(152,90);
				this.PgU.Size=new Size(40,20);
				
				this.Ins.Location=new Point(8,90);
				this.Ins.Size=new Size(32,20);
				this.Del.Location=new Point(40,90);
				this.Del.Size=new Size(32,20);
				this.lblWarning.Location=new Point(8,112);
				this.lblWarning.Size=new Size(272,40);

				this.btnOK.Location=new Point(144,155);
				this.btnOK.Size=new Size(64,25);
				this.btnCancel.Location=new Point(216,155);
				this.btnCancel.Size=new Size(64,25);
			}
		}

		/// <summary>
		/// Releases every modifier still held, always in the order Shift, Ctrl, Alt. The panel is
		/// toggled only when Shift or Ctrl was down, because Alt is driven by the form's own button
		/// rather than the panel.
		/// </summary>
		private void btnRelease_Click(object sender, System.EventArgs e)
		{
			// With Shift and Alt both held, this appends " FD(Shift) FD(Alt)". Each token is
			// written with a leading space even if the sequence is empty.
			if (this.IsShiftDown)
			{
				this.MappedValue+=" FD "+Convert.ToString(KeyCodes.VK_SHIFT,16)+" "+Convert.ToString(KeyCodes.VK_SHIFT,16);
			}

			if (this.IsControlDown)
			{
				this.MappedValue+=" FD "+Convert.ToString(KeyCodes.VK_CONTROL,16)+" "+Convert.ToString(KeyCodes.VK_CONTROL,16);
			}

			if (this.IsAltDown)
			{
				this.MappedValue+=" FD "+Convert.ToString(KeyCodes.VK_MENU,16)+" "+Convert.ToString(KeyCodes.VK_MENU,16);
				this.btnAlt.SwitchPressedState();
			}

			if (this.IsShiftDown || this.IsControlDown)
			{
				if (this.inputPanel1.Enabled)
				{
					// Hide and Show the ipc to refresh keys
					this.inputPanel1.Enabled=false;
					this.inputPanel1.Enabled=true;
				}
			}

			// Cleared only after the panel check above, because that check reads the Shift and
			// Ctrl flags.
			this.IsControlDown=this.IsAltDown=this.IsShiftDown=false;
		}

		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
			try
			{
				// For example, a client height of 268 with a panel 80 high gives a tab height of
				// 189. Hiding the panel restores it to 269.
				if (this.inputPanel1.Enabled)
				{
					// Shrinks the tab control by the panel's height while the panel is shown and
					// restores the full height when it hides. Any failure during resizing is
					// ignored.
					this.tbcKeyButton.Height=this.ClientSize.Height-this.inputPanel1.Bounds.Height+1;
				}
				else
				{
					this.tbcKeyButton.Height=this.ClientSize.Height+1;
				}
			}
			catch
			{
			}
		}
	}
}
