/*
 * Binds a device hardware button to a recorded key sequence on the active desktop, in a Windows CE
 * dialog with two tabs. On the Button tab, OnHWKey turns an incoming key code into a 1-based
 * button number in CurrentButtonN and shows Clear and Assign Commands; Clear removes that button's
 * binding and closes. On the Commands tab, Start Recording empties MappedValue and turns on
 * KeyPreview, so OnKeyDown and OnKeyUp append press and release tokens. The on-screen special-key
 * buttons append tokens directly, and FixCtrlShiftSequence and Release All close out the modifier
 * state kept in the Is...Down flags. Save passes MappedValue and the button number minus one to
 * the desktop and closes, while resizing and input panel changes re-lay out the tab control for
 * portrait or landscape.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using PPCTablet.Client.HWKeys;
using PPCTablet.Client.UI;

namespace PPCTablet.Client
{
	/// <summary>
	/// EditHardwareButton
	/// </summary>
	public class EditHardwareButton : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button F12;
		private System.Windows.Forms.Button F11;
		private System.Windows.Forms.Button F10;
		private System.Windows.Forms.Button F9;
		private System.Windows.Forms.Button F8;
		private System.Windows.Forms.Button F7;
		private System.Windows.Forms.Button F6;
		private System.Windows.Forms.Button F5;
		private System.Windows.Forms.Button F4;
		private System.Windows.Forms.Button F3;
		private System.Windows.Forms.Button F2;
		private System.Windows.Forms.Button F1;
		private System.Windows.Forms.Button End;
		private System.Windows.Forms.Button Home;
		private System.Windows.Forms.Button PgD;
		private System.Windows.Forms.Button PgU;
		private System.Windows.Forms.Button Ins;
		private System.Windows.Forms.Button Esc;
		private System.Windows.Forms.Button Del;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnRecord;
		/// <summary>
		/// Modifier flags tell FixCtrlShiftSequence and Release All which release tokens or panel
		/// resets are still owed. IsAltDown is set only by the on-screen Alt button, never by a
		/// typed key.
		/// </summary>
		private bool IsShiftDown;
		private bool IsAltDown;
		private bool IsControlDown;
		/// <summary>
		/// True between Start and Stop Recording. OnKeyDown and OnKeyUp ignore keys while it is
		/// false, but the special-key buttons append tokens either way.
		/// </summary>
		private bool IsRecording;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		/// <summary>
		/// Holds the selected button number as 1-based text. Save and Clear parse it with
		/// int.Parse, so its text must stay a plain integer.
		/// </summary>
		private System.Windows.Forms.Label CurrentButtonN;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// The recorded sequence is a string of space-separated tokens. Each token is FC (press) or
		/// FD (release) followed by the key code in lowercase hex written twice, e.g. code 65
		/// pressed gives "FC 41 41".
		/// </summary>
		private string MappedValue;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button Unassign;
        private System.Windows.Forms.TabPage tabButton;
        private System.Windows.Forms.TabPage tabCommands;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Label lblNextStep;
        private System.Windows.Forms.Button btnGoToAssign;
        private System.Windows.Forms.TabControl tbcHardwareButton;
        private System.Windows.Forms.Button btnWait;
        private System.Windows.Forms.Button btnRelease;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.Button btnCancel2;
        private CustomMessageWindow msgWindow;
        private StickyButton btnAlt;

		public EditHardwareButton()
		{	
			SelectProfile.ShowWaitCursor(true);
			
			try 
			{
				// Starting empty matters because HandleKeyDown and HandleKeyUp omit the leading
				// space only when MappedValue is exactly empty.
				MappedValue = "";
				IsRecording = false;
				IsAltDown = false;
				IsControlDown = false;
				IsShiftDown = false;

				// The designer controls must exist before btnAlt is added to tabCommands below.
				InitializeComponent();
				
				// The Alt key is a StickyButton created here rather than in the designer. Its
				// pressed look is toggled back through SwitchPressedState whenever Alt is
				// released.
				btnAlt = new StickyButton();
                btnAlt.Font = new Font("Tahoma", 7, FontStyle.Regular);
				btnAlt.Location = new System.Drawing.Point(8, 68);
				btnAlt.Size = new System.Drawing.Size(40, 20);
				btnAlt.Text = "Alt";
				btnAlt.Click += new EventHandler(btnAlt_Click);
                this.tabCommands.Controls.Add(btnAlt);

				// HWKeys
				msgWindow = new CustomMessageWindow(this);

				// The handler is attached last, so PositionComponents cannot run before btnAlt and
				// the designer controls exist.
				this.Resize += new EventHandler(Form_Resize);
			}
			catch 
			{
			}
			finally 
			{
				// The wait cursor is cleared in finally, so it goes away even if setup throws.
				SelectProfile.ShowWaitCursor(false);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The hardware-key window goes with the dialog.
			if (disposing && msgWindow != null)
				msgWindow.Dispose();
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary> 
		private void InitializeComponent()
		{
            this.lblWarning = new System.Windows.Forms.Label();
            this.F12 = new System.Windows.Forms.Button();
            this.F11 = new System.Windows.Forms.Button();
            this.F10 = new System.Windows.Forms.Button();
            this.F9 = new System.Windows.Forms.Button();
            this.F8 = new System.Windows.Forms.Button();
            this.F7 = new System.Windows.Forms.Button();
            this.F6 = new System.Windows.Forms.Button();
            this.F5 = new System.Windows.Forms.Button();
            this.F4 = new System.Windows.Forms.Button();
            this.F3 = new System.Windows.Forms.Button();
            this.F2 = new System.Windows.Forms.Button();
            this.F1 = new System.Windows.Forms.Button();
            this.End = new System.Windows.Forms.Button();
            this.Home = new System.Windows.Forms.Button();
            this.PgD = new System.Windows.Forms.Button();
            this.PgU = new System.Windows.Forms.Button();
            this.Ins = new System.Windows.Forms.Button();
            this.Esc = new System.Windows.Forms.Button();
            this.Del = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btnRecord = new System.Windows.Forms.Button();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.CurrentButtonN = new System.Windows.Forms.Label();
            this.lblSelected = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label1 = new System.Windows.Forms.Label();
            this.Unassign = new System.Windows.Forms.Button();
            this.tbcHardwareButton = new System.Windows.Forms.TabControl();
            this.tabButton = new System.Windows.Forms.TabPage();
            this.btnCancel2 = new System.Windows.Forms.Button();
            this.btnGoToAssign = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNextStep = new System.Windows.Forms.Label();
            this.tabCommands = new System.Windows.Forms.TabPage();
            this.btnRelease = new System.Windows.Forms.Button();
            this.btnWait = new System.Windows.Forms.Button();
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblWarning.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Location = new System.Drawing.Point(8, 140);
            this.lblWarning.Size = new System.Drawing.Size(225, 40);
            this.lblWarning.Text = "Do not use \"gestures\" on virtual input panel to enter capital letters or special" +
                " characters. Use the above special keys when needed.";
            // 
            // F12
            // 
            this.F12.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F12.Location = new System.Drawing.Point(192, 68);
            this.F12.Size = new System.Drawing.Size(24, 20);
            this.F12.Text = "F12";
            this.F12.Click += new System.EventHandler(this.F12_Click);
            // 
            // F11
            // 
            this.F11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F11.Location = new System.Drawing.Point(168, 68);
            this.F11.Size = new System.Drawing.Size(24, 20);
            this.F11.Text = "F11";
            this.F11.Click += new System.EventHandler(this.F11_Click);
            // 
            // F10
            // 
            this.F10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F10.Location = new System.Drawing.Point(144, 68);
            this.F10.Size = new System.Drawing.Size(24, 20);
            this.F10.Text = "F10";
            this.F10.Click += new System.EventHandler(this.F10_Click);
            // 
            // F9
            // 
            this.F9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F9.Location = new System.Drawing.Point(120, 68);
            this.F9.Size = new System.Drawing.Size(24, 20);
            this.F9.Text = "F9";
            this.F9.Click += new System.EventHandler(this.F9_Click);
            // 
            // F8
            // 
            this.F8.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F8.Location = new System.Drawing.Point(96, 68);
            this.F8.Size = new System.Drawing.Size(24, 20);
            this.F8.Text = "F8";
            this.F8.Click += new System.EventHandler(this.F8_Click);
            // 
            // F7
            // 
            this.F7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F7.Location = new System.Drawing.Point(72, 68);
            this.F7.Size = new System.Drawing.Size(24, 20);
            this.F7.Text = "F7";
            this.F7.Click += new System.EventHandler(this.F7_Click);
            // 
            // F6
            // 
            this.F6.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F6.Location = new System.Drawing.Point(192, 48);
            this.F6.Size = new System.Drawing.Size(24, 20);
            this.F6.Text = "F6";
            this.F6.Click += new System.EventHandler(this.F6_Click);
            // 
            // F5
            // 
            this.F5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F5.Location = new System.Drawing.Point(168, 48);
            this.F5.Size = new System.Drawing.Size(24, 20);
            this.F5.Text = "F5";
            this.F5.Click += new System.EventHandler(this.F5_Click);
            // 
            // F4
            // 
            this.F4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F4.Location = new System.Drawing.Point(144, 48);
            this.F4.Size = new System.Drawing.Size(24, 20);
            this.F4.Text = "F4";
            this.F4.Click += new System.EventHandler(this.F4_Click);
            // 
            // F3
            // 
            this.F3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F3.Location = new System.Drawing.Point(120, 48);
            this.F3.Size = new System.Drawing.Size(24, 20);
            this.F3.Text = "F3";
            this.F3.Click += new System.EventHandler(this.F3_Click);
            // 
            // F2
            // 
            this.F2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F2.Location = new System.Drawing.Point(96, 48);
            this.F2.Size = new System.Drawing.Size(24, 20);
            this.F2.Text = "F2";
            this.F2.Click += new System.EventHandler(this.F2_Click);
            // 
            // F1
            // 
            this.F1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.F1.Location = new System.Drawing.Point(72, 48);
            this.F1.Size = new System.Drawing.Size(24, 20);
            this.F1.Text = "F1";
            this.F1.Click += new System.EventHandler(this.F1_Click);
            // 
            // End
            // 
            this.End.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.End.Location = new System.Drawing.Point(144, 116);
            this.End.Size = new System.Drawing.Size(32, 20);
            this.End.Text = "End";
            this.End.Click += new System.EventHandler(this.End_Click);
            // 
            // Home
            // 
            this.Home.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.Home.Location = new System.Drawing.Point(144, 96);
            this.Home.Size = new System.Drawing.Size(32, 20);
            this.Home.Text = "Home";
            this.Home.Click += new System.EventHandler(this.Home_Click);
            // 
            // PgD
            // 
            this.PgD.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.PgD.Location = new System.Drawing.Point(176, 116);
            this.PgD.Size = new System.Drawing.Size(40, 20);
            this.PgD.Text = "Pg Dn";
            this.PgD.Click += new System.EventHandler(this.PgD_Click);
            // 
            // PgU
            // 
            this.PgU.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.PgU.Location = new System.Drawing.Point(176, 96);
            this.PgU.Size = new System.Drawing.Size(40, 20);
            this.PgU.Text = "Pg Up";
            this.PgU.Click += new System.EventHandler(this.PgU_Click);
            // 
            // Ins
            // 
            this.Ins.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.Ins.Location = new System.Drawing.Point(112, 96);
            this.Ins.Size = new System.Drawing.Size(32, 20);
            this.Ins.Text = "Ins";
            this.Ins.Click += new System.EventHandler(this.Ins_Click);
            // 
            // Esc
            // 
            this.Esc.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.Esc.Location = new System.Drawing.Point(8, 48);
            this.Esc.Size = new System.Drawing.Size(40, 20);
            this.Esc.Text = "Esc";
            this.Esc.Click += new System.EventHandler(this.Esc_Click);
            // 
            // Del
            // 
            this.Del.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.Del.Location = new System.Drawing.Point(112, 116);
            this.Del.Size = new System.Drawing.Size(32, 20);
            this.Del.Text = "Del";
            this.Del.Click += new System.EventHandler(this.Del_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(80, 192);
            this.btnOK.Size = new System.Drawing.Size(64, 25);
            this.btnOK.Text = "Save";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(152, 192);
            this.btnCancel.Size = new System.Drawing.Size(64, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 8);
            this.label5.Size = new System.Drawing.Size(72, 20);
            this.label5.Text = "Key strokes:";
            // 
            // btnRecord
            // 
            this.btnRecord.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnRecord.Location = new System.Drawing.Point(88, 8);
            this.btnRecord.Size = new System.Drawing.Size(128, 25);
            this.btnRecord.Text = "Start Recording";
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // CurrentButtonN
            // 
            this.CurrentButtonN.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.CurrentButtonN.Location = new System.Drawing.Point(176, 56);
            this.CurrentButtonN.Size = new System.Drawing.Size(16, 16);
            this.CurrentButtonN.Text = "1";
            this.CurrentButtonN.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.CurrentButtonN.Visible = false;
            // 
            // lblSelected
            // 
            this.lblSelected.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblSelected.Location = new System.Drawing.Point(8, 56);
            this.lblSelected.Size = new System.Drawing.Size(168, 16);
            this.lblSelected.Text = "You have selected button";
            this.lblSelected.Visible = false;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Black;
            this.panel4.Location = new System.Drawing.Point(0, 40);
            this.panel4.Size = new System.Drawing.Size(800, 1);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Size = new System.Drawing.Size(152, 32);
            this.label1.Text = "Press the hardware button you wish to configure.";
            // 
            // Unassign
            // 
            this.Unassign.Location = new System.Drawing.Point(8, 168);
            this.Unassign.Size = new System.Drawing.Size(64, 24);
            this.Unassign.Text = "Clear";
            this.Unassign.Visible = false;
            this.Unassign.Click += new System.EventHandler(this.Unassign_Click);
            // 
            // tbcHardwareButton
            // 
            this.tbcHardwareButton.Controls.Add(this.tabButton);
            this.tbcHardwareButton.Controls.Add(this.tabCommands);
            this.tbcHardwareButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.tbcHardwareButton.SelectedIndex = 0;
            this.tbcHardwareButton.Size = new System.Drawing.Size(240, 272);
            // 
            // tabButton
            // 
            this.tabButton.Controls.Add(this.btnCancel2);
            this.tabButton.Controls.Add(this.btnGoToAssign);
            this.tabButton.Controls.Add(this.panel1);
            this.tabButton.Controls.Add(this.lblNextStep);
            this.tabButton.Controls.Add(this.label1);
            this.tabButton.Controls.Add(this.lblSelected);
            this.tabButton.Controls.Add(this.CurrentButtonN);
            this.tabButton.Controls.Add(this.Unassign);
            this.tabButton.Location = new System.Drawing.Point(4, 4);
            this.tabButton.Size = new System.Drawing.Size(232, 244);
            this.tabButton.Text = "Button";
            // 
            // btnCancel2
            // 
            this.btnCancel2.Location = new System.Drawing.Point(168, 12);
            this.btnCancel2.Size = new System.Drawing.Size(56, 24);
            this.btnCancel2.Text = "Cancel";
            this.btnCancel2.Click += new System.EventHandler(this.btnCancel2_Click);
            // 
            // btnGoToAssign
            // 
            this.btnGoToAssign.Location = new System.Drawing.Point(96, 168);
            this.btnGoToAssign.Size = new System.Drawing.Size(120, 24);
            this.btnGoToAssign.Text = "Assign Commands";
            this.btnGoToAssign.Visible = false;
            this.btnGoToAssign.Click += new System.EventHandler(this.btnGoToAssign_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 48);
            this.panel1.Size = new System.Drawing.Size(800, 1);
            // 
            // lblNextStep
            // 
            this.lblNextStep.Location = new System.Drawing.Point(8, 80);
            this.lblNextStep.Size = new System.Drawing.Size(208, 80);
            this.lblNextStep.Text = "Next, you can press \"Clear\" to clear any commands previously assigned to this ha" +
                "rdware button, or press \"Assign Commands\" to assign new commands to it.";
            this.lblNextStep.Visible = false;
            // 
            // tabCommands
            // 
            this.tabCommands.Controls.Add(this.btnRelease);
            this.tabCommands.Controls.Add(this.btnWait);
            this.tabCommands.Controls.Add(this.F10);
            this.tabCommands.Controls.Add(this.F9);
            this.tabCommands.Controls.Add(this.F8);
            this.tabCommands.Controls.Add(this.F7);
            this.tabCommands.Controls.Add(this.F6);
            this.tabCommands.Controls.Add(this.F5);
            this.tabCommands.Controls.Add(this.F4);
            this.tabCommands.Controls.Add(this.F3);
            this.tabCommands.Controls.Add(this.F2);
            this.tabCommands.Controls.Add(this.F1);
            this.tabCommands.Controls.Add(this.panel4);
            this.tabCommands.Controls.Add(this.End);
            this.tabCommands.Controls.Add(this.btnRecord);
            this.tabCommands.Controls.Add(this.Home);
            this.tabCommands.Controls.Add(this.PgD);
            this.tabCommands.Controls.Add(this.PgU);
            this.tabCommands.Controls.Add(this.Ins);
            this.tabCommands.Controls.Add(this.Esc);
            this.tabCommands.Controls.Add(this.Del);
            this.tabCommands.Controls.Add(this.btnOK);
            this.tabCommands.Controls.Add(this.F11);
            this.tabCommands.Controls.Add(this.btnCancel);
            this.tabCommands.Controls.Add(this.F12);
            this.tabCommands.Controls.Add(this.label5);
            this.tabCommands.Controls.Add(this.lblWarning);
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
            // btnWait
            // 
            this.btnWait.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.btnWait.Location = new System.Drawing.Point(8, 96);
            this.btnWait.Size = new System.Drawing.Size(64, 20);
            this.btnWait.Text = "Wait 1 sec";
            this.btnWait.Click += new System.EventHandler(this.btnWait_Click);
            // 
            // EditHardwareButton
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.ControlBox = false;
            this.Controls.Add(this.tbcHardwareButton);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Edit Hardware Button";

		}
		#endregion

		/// <summary>
		/// Only a press token is added here. The matching Alt release comes from the next key up,
		/// the next special key, or Release All. Each click appends another press.
		/// </summary>
		private void btnAlt_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_MENU); 
			IsAltDown = true;
			
			this.Focus();
		}

		/// <summary>
		/// Every special-key button follows this pattern: a press token, a release token, then
		/// FixCtrlShiftSequence to close a latched Alt and reset the modifiers. With Alt latched,
		/// Alt then Del records Alt down, Del down, Del up, Alt up.
		/// </summary>
		private void Del_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_DELETE);
			HandleKeyUp(KeyCodes.VK_DELETE);
			FixCtrlShiftSequence();

			this.Focus();
		}

		private void Esc_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_ESCAPE);
			HandleKeyUp(KeyCodes.VK_ESCAPE);
			FixCtrlShiftSequence();

			this.Focus();
		}

		private void Ins_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_INSERT);
			HandleKeyUp(KeyCodes.VK_INSERT);
			FixCtrlShiftSequence();

			this.Focus();
		}

		/// <summary>
		/// Pg Up and Pg Dn are recorded as the prior and next virtual keys, the Windows names for
		/// page up and page down.
		/// </summary>
		private void PgU_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_PRIOR);
			HandleKeyUp(KeyCodes.VK_PRIOR);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void PgD_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_NEXT);
			HandleKeyUp(KeyCodes.VK_NEXT);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void Home_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_HOME);
			HandleKeyUp(KeyCodes.VK_HOME);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void End_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_END);
			HandleKeyUp(KeyCodes.VK_END);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		/// <summary>
		/// F1 to F12 use the same press, release and modifier-reset pattern as Del.
		/// </summary>
		private void F1_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F1);
			HandleKeyUp(KeyCodes.VK_F1);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F2_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F2);
			HandleKeyUp(KeyCodes.VK_F2);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F3_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F3);
			HandleKeyUp(KeyCodes.VK_F3);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F4_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F4);
			HandleKeyUp(KeyCodes.VK_F4);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F5_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F5);
			HandleKeyUp(KeyCodes.VK_F5);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F6_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F6);
			HandleKeyUp(KeyCodes.VK_F6);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F7_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F7);
			HandleKeyUp(KeyCodes.VK_F7);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F8_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F8);
			HandleKeyUp(KeyCodes.VK_F8);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F9_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F9);
			HandleKeyUp(KeyCodes.VK_F9);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F10_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F10);
			HandleKeyUp(KeyCodes.VK_F10);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F11_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F11);
			HandleKeyUp(KeyCodes.VK_F11);
			FixCtrlShiftSequence();

			this.Focus();		
		}

		private void F12_Click(object sender, EventArgs e)
		{
			HandleKeyDown(KeyCodes.VK_F12);
			HandleKeyUp(KeyCodes.VK_F12);
			FixCtrlShiftSequence();

			this.Focus();
		}
		#region OK, Cancel, Record
		/// <summary>
		/// Nothing is stored before Save, so closing here drops the recorded sequence.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private	void btnOK_Click(object sender, EventArgs e)
		{
			// The binding goes to whichever desktop is active in the current workspace when Save
			// is pressed.
			UserWorkSpace uws = Global.ActiveWorkSpace;
			Desktop d = (Desktop)uws.OpenedDesktops[uws.ActiveDesktopIndex];
			// The label text is 1-based and defaults to "1", so the desktop slot used is always
			// the label value minus one.
			d.AddHardwareKeyConfig(MappedValue, int.Parse(CurrentButtonN.Text) - 1);

			// The dialog closes after saving, so each save covers one hardware button per opening.
			MessageBox.Show("Button " + CurrentButtonN.Text + " assigned successfully.", "Success",
				MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			
			this.Close();
		}

		/// <summary>
		/// Starting a recording discards any earlier sequence. Save and Cancel stay disabled until
		/// recording stops, so a half-recorded sequence cannot be saved. The input panel is shown
		/// only while recording.
		/// </summary>
		private	void btnRecord_Click(object sender, EventArgs e)
		{
			IsRecording = !IsRecording;
			KeyPreview = IsRecording;	// keys reach the form whichever control has the focus

			if (IsRecording == true)
			{
				MappedValue = "";

				btnRecord.Text = "Stop Recording";
				btnOK.Enabled = false;
				btnCancel.Enabled = false;
				// Enabling the panel raises EnabledChanged, which shrinks the tab control to make
				// room for it. Disabling it below restores the full height.
				inputPanel1.Enabled = true;
			}
			else 
			{
				btnRecord.Text = "Start Recording";
				btnOK.Enabled = true;
				btnCancel.Enabled = true;
				inputPanel1.Enabled = false;
			}

			this.Focus();
		}
		#endregion

		#region Key handling

		private void HandleKeyDown(int code)
		{
			// The code is written in hex with no padding, so code 13 pressed as the first token
			// gives "FC d d". Every later token gets a leading space.
			if (MappedValue == "")
				MappedValue += "FC " + Convert.ToString(code, 16) + " " + Convert.ToString(code, 16);
			else
				MappedValue += " FC " + Convert.ToString(code, 16) + " " + Convert.ToString(code, 16);
		}

		/// <summary>
		/// This runs after every special key, so a latched Alt covers exactly one key. Alt gets its
		/// release token here. Ctrl and Shift get no release token here; only their flags are
		/// cleared.
		/// </summary>
		private void FixCtrlShiftSequence()
		{
			if (IsAltDown)
			{
				MappedValue += " FD " + Convert.ToString(KeyCodes.VK_MENU, 16) + " " + Convert.ToString(KeyCodes.VK_MENU, 16);
				btnAlt.SwitchPressedState(); 
				IsAltDown = false;
			}

			if (inputPanel1.Enabled) 
				if (IsControlDown || IsShiftDown) 
				{
					// Turning the panel off and on raises EnabledChanged twice, so the tab control
					// is resized twice. This happens only while the panel is shown and Ctrl or
					// Shift was seen down.
					inputPanel1.Enabled = false;
					inputPanel1.Enabled = true;

					IsControlDown = IsShiftDown = false;
				}

			// All three flags end up cleared whichever branch ran, so the next special key starts
			// with no modifiers marked.
			IsControlDown = IsAltDown = IsShiftDown = false;
		}

		/// <summary>
		/// This is the release twin of HandleKeyDown, with "FD" instead of "FC". A plain key
		/// therefore adds a press token followed by a release token.
		/// </summary>
		private void HandleKeyUp(int code)
		{
			if (MappedValue == "")
				MappedValue += "FD " + Convert.ToString(code, 16) + " " + Convert.ToString(code, 16);
			else
				MappedValue += " FD " + Convert.ToString(code, 16) + " " + Convert.ToString(code, 16);
		}
		
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Keys are recorded only while recording.
			if (!IsRecording)
			{
				base.OnKeyDown(e);
				return;
			}
			// The modifier flags are kept so Release All and the special keys know which releases
			// are still owed.
			if ((int)e.KeyCode == KeyCodes.VK_CONTROL) 
			{
				// Ctrl and Shift are also recorded below as ordinary press tokens. The flags only
				// track whether their release is still pending.
				IsControlDown = true; 
			}
			
			if ((int)e.KeyCode == KeyCodes.VK_SHIFT)  
			{
				IsShiftDown = true;
			}

			HandleKeyDown((int)e.KeyCode);
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!IsRecording)
			{
				base.OnKeyUp(e);
				return;
			}
			if ((int)e.KeyCode == KeyCodes.VK_CONTROL) 
			{
				IsControlDown = false; 
			}

			if ((int)e.KeyCode == KeyCodes.VK_SHIFT)  
			{
				IsShiftDown = false;
			}

			// Every key up becomes a release token, modifiers included. Typing Ctrl+C therefore
			// records press Ctrl, press C, then the releases in the order the keys come up.
			HandleKeyUp((int)e.KeyCode);

			// A latched Alt is released right after the first key that follows it. Alt then x
			// records: Alt down, x down, x up, Alt up.
			if (IsAltDown && (e.KeyCode != Keys.ControlKey) && (e.KeyCode != Keys.ShiftKey))
			{
				HandleKeyUp(KeyCodes.VK_MENU);
				btnAlt.SwitchPressedState();
				IsAltDown = false;
			}
			base.OnKeyUp(e);
		}
		#endregion

		private void button3_Click(object sender, EventArgs e)
		{
			// These handlers set the number directly and leave the step-two controls hidden,
			// unlike OnHWKey.
			CurrentButtonN.Text = "3";
		}

		private void HardwareButton1_Click(object sender, System.EventArgs e)
		{
			CurrentButtonN.Text = "1";
		}

		private void HardwareButton2_Click(object sender, System.EventArgs e)
		{
			CurrentButtonN.Text = "2";
		}
		
		private void HardwareButton4_Click(object sender, System.EventArgs e)
		{
            CurrentButtonN.Text = "4";
		}

		/// <summary>
		/// The hardware key code is turned into a 1-based button number, e.g. 193 gives "1". Save
		/// and Clear later subtract 1 from this text, so button 1 is stored at index 0.
		/// </summary>
		public void OnHWKey(int code)
		{
			int n = code - 192;
			CurrentButtonN.Text = n.ToString();
			// The designer hides these step-two controls, and they appear only once a hardware key
			// has been seen.
			lblSelected.Visible = true; 
			CurrentButtonN.Visible = true;
			lblNextStep.Visible = true;
			Unassign.Visible = true;
			btnGoToAssign.Visible = true;
		}

		private void Unassign_Click(object sender, EventArgs e)
		{
			// The binding is removed from the desktop active at the time of the click. The dialog
			// then closes without using the Commands tab.
			UserWorkSpace uws = Global.ActiveWorkSpace;
			Desktop d = (Desktop)uws.OpenedDesktops[uws.ActiveDesktopIndex];
			// This uses the same zero-based index as Save: the label value minus one.
			d.RemoveHardwareKeyConfig(int.Parse(CurrentButtonN.Text) - 1);
			MessageBox.Show("Button " + CurrentButtonN.Text + " unassigned successfully.", "Success",
				MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			
			this.Close();
		}

		private void btnGoToAssign_Click(object sender, System.EventArgs e)
		{
			// Index 1 is the Commands tab, because it was added to the tab control second.
			tbcHardwareButton.SelectedIndex = 1;
		}

		private void btnCancel2_Click(object sender, System.EventArgs e)
		{
			// Closes from the Button tab without storing or clearing anything.
			this.Close();
		}

		private void btnWait_Click(object sender, System.EventArgs e)
		{
			// This is recorded as a press-only token for VK_F19, with no matching release.
			HandleKeyDown(KeyCodes.VK_F19);
			this.Focus();	
		}


		private void Form_Resize(object sender, EventArgs e)
		{
			// The coordinates must be refreshed first, because PositionComponents reads
			// Coordinate.Mode.
			Coordinate.SetParameters();
			PositionComponents();
		}

		private void PositionComponents()
		{
			// Any mode other than "portrait" gets the landscape layout. The F keys, Esc and Alt
			// are never moved and keep their designer positions in both modes.
			if (Coordinate.Mode == "portrait")
			{
				// Apart from Wait and Release, which narrow from 64 to 56 pixels, these values
				// equal the designer layout, so rotating back to portrait restores it.
				tbcHardwareButton.Size = new Size(240, 272);
				
				// Tab 1 controls
				lblNextStep.Location = new Point(8, 80);
				lblNextStep.Size = new Size(208, 80);
				Unassign.Location = new Point(8, 168);
				Unassign.Size = new Size(64, 24);
				btnGoToAssign.Location = new Point(96, 168);
				btnGoToAssign.Size = new Size(120, 24);

				// Tab 2 controls
				btnWait.Location = new Point(8, 96);
				btnWait.Size = new Size(56, 20);
				btnRelease.Location = new Point(8, 116);
				btnRelease.Size = new Size(56, 20);

				//Keyboard
				End.Location = new System.Drawing.Point(144, 116);
				End.Size = new System.Drawing.Size(32, 20);
				Home.Location = new System.Drawing.Point(144, 96);
				Home.Size = new System.Drawing.Size(32, 20);
				PgD.Location = new System.Drawing.Point(176, 116);
				PgD.Size = new System.Drawing.Size(40, 20);
				PgU.Location = new System.Drawing.Point(176, 96);
				PgU.Size = new System.Drawing.Size(40, 20);
				Ins.Location = new System.Drawing.Point(112, 96);
				Ins.Size = new System.Drawing.Size(32, 20);
				Del.Location = new System.Drawing.Point(112, 116);
				Del.Size = new System.Drawing.Size(32, 20);

				lblWarning.Location = new Point(8, 140);
				lblWarning.Size = new Size(225, 40);

				btnOK.Location = new Point(80, 192);
				btnOK.Size = new Size(64, 25);
				btnCancel.Location = new Point(152, 192);
				btnCancel.Size = new Size(64, 25);
			}
			else
			{
				// Landscape is wider and shorter, so Wait and Release move to a right-hand column
				// at x 224. The six navigation keys share one row at y 90: Ins, Del, Home, End, Pg
				// Up, Pg Dn from left to right.
				tbcHardwareButton.Size = new Size(296, 215);

				// Tab 1 controls
				lblNextStep.Location = new Point(8, 80);
				lblNextStep.Size = new Size(272, 64);
				Unassign.Location = new Point(8, 152);
				Unassign.Size = new Size(64, 24);
				btnGoToAssign.Location = new Point(88, 152);
				btnGoToAssign.Size = new Size(120, 24);

				// Tab 2 controls
				btnWait.Location = new Point(224, 48);
				btnWait.Size = new Size(56, 20);
				btnRelease.Location = new Point(224, 68);
				btnRelease.Size = new Size(56, 20);

				//Keyboard
				End.Location = new System.Drawing.Point(112, 90);
				End.Size = new System.Drawing.Size(32, 20);
				Home.Location = new System.Drawing.Point(80, 90);
				Home.Size = new System.Drawing.Size(32, 20);
				PgD.Location = new System.Drawing.Point(192, 90);
				PgD.Size = new System.Drawing.Size(40, 20);
				PgU.Location = new System.Drawing.Point(152, 90);
				PgU.Size = new System.Drawing.Size(40, 20);
				Ins.Location = new System.Drawing.Point(8, 90);
				Ins.Size = new System.Drawing.Size(32, 20);
				Del.Location = new System.Drawing.Point(40, 90);
				Del.Size = new System.Drawing.Size(32, 20);

				lblWarning.Location = new Point(8, 112);
				lblWarning.Size = new Size(272, 40);

				btnOK.Location = new Point(144, 155);
				btnOK.Size = new Size(64, 25);
				btnCancel.Location = new Point(216, 155);
				btnCancel.Size = new Size(64, 25);
			}
		}
		#region SIP handling

		private void inputPanel1_EnabledChanged(object sender, EventArgs e)
		{
			// adjust the height of large controls when the keyboard shows/hides...
			try
			{
				if (inputPanel1.Enabled)
				{
					// The tab control shrinks by the panel height so that the commands stay
					// visible. With a client height of 268 and a panel of 80, the tabs get 189.
					tbcHardwareButton.Height =  this.ClientSize.Height - inputPanel1.Bounds.Height + 1;
				}
				else
				{
					// With the panel hidden, the tab control takes the full client height plus the
					// same extra pixel used above.
					tbcHardwareButton.Height = this.ClientSize.Height + 1;
				}
			}
			catch {}
		}

		#endregion

		/// <summary>
		/// Every modifier still marked down gets a release token, and then all flags are cleared.
		/// Unlike HandleKeyUp, a leading space is always added.
		/// </summary>
		private void btnRelease_Click(object sender, System.EventArgs e)
		{
			// Releases are appended in the order Shift, Ctrl, Alt, whatever order the modifiers
			// were pressed in.
			if (IsShiftDown)
				MappedValue += " FD " + Convert.ToString(KeyCodes.VK_SHIFT, 16) + " " + Convert.ToString(KeyCodes.VK_SHIFT, 16);

			if (IsControlDown)
				MappedValue += " FD " + Convert.ToString(KeyCodes.VK_CONTROL, 16) + " " + Convert.ToString(KeyCodes.VK_CONTROL, 16);

			if (IsAltDown)
			{
				MappedValue += " FD " + Convert.ToString(KeyCodes.VK_MENU, 16) + " " + Convert.ToString(KeyCodes.VK_MENU, 16);
				btnAlt.SwitchPressedState();
			}

			// The panel is reset as in FixCtrlShiftSequence. This check reads the flags before
			// they are cleared below, so it must stay above that line.
			if (IsShiftDown || IsControlDown)
				if (inputPanel1.Enabled)
				{
					inputPanel1.Enabled = false;
					inputPanel1.Enabled = true;
				}

			IsControlDown = IsAltDown = IsShiftDown = false;
		}
	}
}
