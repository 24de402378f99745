/*
 * Builds a two-tab test form in code. The Position tab is empty, and the Commands tab holds a
 * recording row, a grid of Esc, Alt, F1-F12 and navigation keys, a red warning, and OK/Cancel
 * buttons. The constructor calls InitializeComponent, which creates each control, gives it a fixed
 * pixel position and size, and adds it to the Commands tab page; only the tab control is added to
 * the form itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
   /// <summary>
   /// Test form with a Position tab and a Commands tab that holds the special-key panel (Esc, Alt,
   /// F1-F12, navigation keys) and a warning against panel gestures.
   /// </summary>
   public class LayoutTest : System.Windows.Forms.Form
   {
      private System.Windows.Forms.TabControl tabControl1;
      private System.Windows.Forms.TabPage tabPage1;
      private System.Windows.Forms.TabPage tabPage2;
      private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
      private System.Windows.Forms.Label lblWarning;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button button5;
      private System.Windows.Forms.Button button6;
      /// <summary>
      /// The navigation row sits at y 90, left to right: Ins at x 8, Del at 40, Home at 80, End at
      /// 112, Pg Up at 152 and Pg Dn at 192.
      /// </summary>
      private System.Windows.Forms.Button End;
      private System.Windows.Forms.Button Home;
      private System.Windows.Forms.Button PgD;
      private System.Windows.Forms.Button PgU;
      private System.Windows.Forms.Button Ins;
      private System.Windows.Forms.Button Del;
      private System.Windows.Forms.Button button2;
      private System.Windows.Forms.Button button1;
      private System.Windows.Forms.Button F10;
      private System.Windows.Forms.Button F9;
      private System.Windows.Forms.Button F8;
      private System.Windows.Forms.Button F7;
      private System.Windows.Forms.Button F6;
      private System.Windows.Forms.Button F5;
      private System.Windows.Forms.Button F4;
      private System.Windows.Forms.Button F3;
      private System.Windows.Forms.Button F2;
      /// <summary>
      /// The function keys form two rows of six 24-pixel buttons starting at x 64. F1-F6 are at y
      /// 48 and F7-F12 at y 68, so F6 lands at 64 + 5 × 24 = 184.
      /// </summary>
      private System.Windows.Forms.Button F1;
      private System.Windows.Forms.Panel panel4;
      private System.Windows.Forms.Button btnRecord;
      private System.Windows.Forms.Button Esc;
      private System.Windows.Forms.Button btnAlt;
      private System.Windows.Forms.Button button3;
      private System.Windows.Forms.Button F11;
      private System.Windows.Forms.Button button4;
      private System.Windows.Forms.Button F12;
      private System.Windows.Forms.Label label5;




      /// <summary>
      /// Every control field stays null until InitializeComponent runs, so nothing may touch the
      /// controls before this call.
      /// </summary>
      public LayoutTest()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
      }

      /// <summary>
      /// The form holds no components of its own to release, and the base Form disposes the child
      /// controls.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout. panel4 is an 800-pixel-wide, 1-pixel black rule at y 40 that separates
      /// the recording row from the key grid below it, and the tab page clips it.
      /// </summary>
      private void InitializeComponent()
      {
         this.tabControl1 = new System.Windows.Forms.TabControl();
         this.tabPage1 = new System.Windows.Forms.TabPage();
         this.tabPage2 = new System.Windows.Forms.TabPage();
         this.lblWarning = new System.Windows.Forms.Label();
         this.button5 = new System.Windows.Forms.Button();
         this.button6 = new System.Windows.Forms.Button();
         this.End = new System.Windows.Forms.Button();
         this.Home = new System.Windows.Forms.Button();
         this.PgD = new System.Windows.Forms.Button();
         this.PgU = new System.Windows.Forms.Button();
         this.Ins = new System.Windows.Forms.Button();
         this.Del = new System.Windows.Forms.Button();
         this.button2 = new System.Windows.Forms.Button();
         this.button1 = new System.Windows.Forms.Button();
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
         this.panel4 = new System.Windows.Forms.Panel();
         this.btnRecord = new System.Windows.Forms.Button();
         this.Esc = new System.Windows.Forms.Button();
         this.btnAlt = new System.Windows.Forms.Button();
         this.button3 = new System.Windows.Forms.Button();
         this.F11 = new System.Windows.Forms.Button();
         this.button4 = new System.Windows.Forms.Button();
         this.F12 = new System.Windows.Forms.Button();
         this.label5 = new System.Windows.Forms.Label();
         this.btnOK = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
         // 
         // tabControl1
         // 
         this.tabControl1.Controls.Add(this.tabPage1);
         this.tabControl1.Controls.Add(this.tabPage2);
         this.tabControl1.SelectedIndex = 0;
         this.tabControl1.Size = new System.Drawing.Size(296, 215);
         // 
         // tabPage1
         // 
         this.tabPage1.Location = new System.Drawing.Point(4, 4);
         this.tabPage1.Size = new System.Drawing.Size(288, 189);
         this.tabPage1.Text = "Position";
         // 
         // tabPage2
         // 
         this.tabPage2.Controls.Add(this.lblWarning);
         this.tabPage2.Controls.Add(this.button5);
         this.tabPage2.Controls.Add(this.button6);
         this.tabPage2.Controls.Add(this.End);
         this.tabPage2.Controls.Add(this.Home);
         this.tabPage2.Controls.Add(this.PgD);
         this.tabPage2.Controls.Add(this.PgU);
         this.tabPage2.Controls.Add(this.Ins);
         this.tabPage2.Controls.Add(this.Del);
         this.tabPage2.Controls.Add(this.button2);
         this.tabPage2.Controls.Add(this.button1);
         this.tabPage2.Controls.Add(this.F10);
         this.tabPage2.Controls.Add(this.F9);
         this.tabPage2.Controls.Add(this.F8);
         this.tabPage2.Controls.Add(this.F7);
         this.tabPage2.Controls.Add(this.F6);
         this.tabPage2.Controls.Add(this.F5);
         this.tabPage2.Controls.Add(this.F4);
         this.tabPage2.Controls.Add(this.F3);
         this.tabPage2.Controls.Add(this.F2);
         this.tabPage2.Controls.Add(this.F1);
         this.tabPage2.Controls.Add(this.panel4);
         this.tabPage2.Controls.Add(this.btnRecord);
         this.tabPage2.Controls.Add(this.Esc);
         this.tabPage2.Controls.Add(this.btnAlt);
         this.tabPage2.Controls.Add(this.button3);
         this.tabPage2.Controls.Add(this.F11);
         this.tabPage2.Controls.Add(this.button4);
         this.tabPage2.Controls.Add(this.F12);
         this.tabPage2.Controls.Add(this.label5);
         this.tabPage2.Controls.Add(this.btnOK);
         this.tabPage2.Controls.Add(this.btnCancel);
         this.tabPage2.Location = new System.Drawing.Point(4, 4);
         this.tabPage2.Size = new System.Drawing.Size(288, 189);
         this.tabPage2.Text = "Commands";
         // 
         // lblWarning
         // 
         this.lblWarning.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
         this.lblWarning.ForeColor = System.Drawing.Color.Red;
         this.lblWarning.Location = new System.Drawing.Point(8, 112);
         this.lblWarning.Size = new System.Drawing.Size(272, 40);
         this.lblWarning.Text = "Do not use \"gestures\" on virtual input panel to enter capital letters or special" +
             " characters. Use the above special keys when needed.";
         // 
         // button5
         // 
         this.button5.Location = new System.Drawing.Point(144, 155);
         this.button5.Size = new System.Drawing.Size(64, 25);
         this.button5.Text = "OK";
         // 
         // button6
         // 
         this.button6.Location = new System.Drawing.Point(216, 155);
         this.button6.Size = new System.Drawing.Size(64, 25);
         this.button6.Text = "Cancel";
         // 
         // End
         // 
         this.End.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.End.Location = new System.Drawing.Point(112, 90);
         this.End.Size = new System.Drawing.Size(32, 20);
         this.End.Text = "End";
         // 
         // Home
         // 
         this.Home.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.Home.Location = new System.Drawing.Point(80, 90);
         this.Home.Size = new System.Drawing.Size(32, 20);
         this.Home.Text = "Home";
         // 
         // PgD
         // 
         this.PgD.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.PgD.Location = new System.Drawing.Point(192, 90);
         this.PgD.Size = new System.Drawing.Size(40, 20);
         this.PgD.Text = "Pg Dn";
         // 
         // PgU
         // 
         this.PgU.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.PgU.Location = new System.Drawing.Point(152, 90);
         this.PgU.Size = new System.Drawing.Size(40, 20);
         this.PgU.Text = "Pg Up";
         // 
         // Ins
         // 
         this.Ins.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.Ins.Location = new System.Drawing.Point(8, 90);
         this.Ins.Size = new System.Drawing.Size(32, 20);
         this.Ins.Text = "Ins";
         // 
         // Del
         // 
         this.Del.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.Del.Location = new System.Drawing.Point(40, 90);
         this.Del.Size = new System.Drawing.Size(32, 20);
         this.Del.Text = "Del";
         // 
         // button2
         // 
         this.button2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.button2.Location = new System.Drawing.Point(224, 68);
         this.button2.Size = new System.Drawing.Size(56, 20);
         this.button2.Text = "Release All";
         // 
         // button1
         // 
         this.button1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.button1.Location = new System.Drawing.Point(224, 48);
         this.button1.Size = new System.Drawing.Size(56, 20);
         this.button1.Text = "Wait 1 sec";
         // 
         // F10
         // 
         this.F10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F10.Location = new System.Drawing.Point(136, 68);
         this.F10.Size = new System.Drawing.Size(24, 20);
         this.F10.Text = "F10";
         // 
         // F9
         // 
         this.F9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F9.Location = new System.Drawing.Point(112, 68);
         this.F9.Size = new System.Drawing.Size(24, 20);
         this.F9.Text = "F9";
         // 
         // F8
         // 
         this.F8.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F8.Location = new System.Drawing.Point(88, 68);
         this.F8.Size = new System.Drawing.Size(24, 20);
         this.F8.Text = "F8";
         // 
         // F7
         // 
         this.F7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F7.Location = new System.Drawing.Point(64, 68);
         this.F7.Size = new System.Drawing.Size(24, 20);
         this.F7.Text = "F7";
         // 
         // F6
         // 
         this.F6.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F6.Location = new System.Drawing.Point(184, 48);
         this.F6.Size = new System.Drawing.Size(24, 20);
         this.F6.Text = "F6";
         // 
         // F5
         // 
         this.F5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F5.Location = new System.Drawing.Point(160, 48);
         this.F5.Size = new System.Drawing.Size(24, 20);
         this.F5.Text = "F5";
         // 
         // F4
         // 
         this.F4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F4.Location = new System.Drawing.Point(136, 48);
         this.F4.Size = new System.Drawing.Size(24, 20);
         this.F4.Text = "F4";
         // 
         // F3
         // 
         this.F3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F3.Location = new System.Drawing.Point(112, 48);
         this.F3.Size = new System.Drawing.Size(24, 20);
         this.F3.Text = "F3";
         // 
         // F2
         // 
         this.F2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F2.Location = new System.Drawing.Point(88, 48);
         this.F2.Size = new System.Drawing.Size(24, 20);
         this.F2.Text = "F2";
         // 
         // F1
         // 
         this.F1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F1.Location = new System.Drawing.Point(64, 48);
         this.F1.Size = new System.Drawing.Size(24, 20);
         this.F1.Text = "F1";
         // 
         // panel4
         // 
         this.panel4.BackColor = System.Drawing.Color.Black;
         this.panel4.Location = new System.Drawing.Point(0, 40);
         this.panel4.Size = new System.Drawing.Size(800, 1);
         // 
         // btnRecord
         // 
         this.btnRecord.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
         this.btnRecord.Location = new System.Drawing.Point(88, 8);
         this.btnRecord.Size = new System.Drawing.Size(128, 25);
         this.btnRecord.Text = "Start Recording";
         // 
         // Esc
         // 
         this.Esc.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.Esc.Location = new System.Drawing.Point(8, 48);
         this.Esc.Size = new System.Drawing.Size(40, 20);
         this.Esc.Text = "Esc";
         // 
         // btnAlt
         // 
         this.btnAlt.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.btnAlt.Location = new System.Drawing.Point(8, 68);
         this.btnAlt.Size = new System.Drawing.Size(40, 20);
         this.btnAlt.Text = "Alt";
         // 
         // button3
         // 
         this.button3.Location = new System.Drawing.Point(80, 192);
         this.button3.Size = new System.Drawing.Size(64, 25);
         this.button3.Text = "OK";
         // 
         // F11
         // 
         this.F11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F11.Location = new System.Drawing.Point(160, 68);
         this.F11.Size = new System.Drawing.Size(24, 20);
         this.F11.Text = "F11";
         // 
         // button4
         // 
         this.button4.Location = new System.Drawing.Point(144, 192);
         this.button4.Size = new System.Drawing.Size(64, 25);
         this.button4.Text = "Cancel";
         // 
         // F12
         // 
         this.F12.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
         this.F12.Location = new System.Drawing.Point(184, 68);
         this.F12.Size = new System.Drawing.Size(24, 20);
         this.F12.Text = "F12";
         // 
         // label5
         // 
         this.label5.Location = new System.Drawing.Point(8, 8);
         this.label5.Size = new System.Drawing.Size(72, 20);
         this.label5.Text = "Key strokes:";
         // 
         // btnOK
         // 
         this.btnOK.Location = new System.Drawing.Point(80, 195);
         this.btnOK.Size = new System.Drawing.Size(64, 25);
         this.btnOK.Text = "OK";
         // 
         // btnCancel
         // 
         this.btnCancel.Location = new System.Drawing.Point(155, 195);
         this.btnCancel.Size = new System.Drawing.Size(64, 25);
         this.btnCancel.Text = "Cancel";
         // 
         // LayoutTest
         // 
         this.ClientSize = new System.Drawing.Size(296, 214);
         this.Controls.Add(this.tabControl1);
         this.Text = "LayoutTest";

      }
      #region Instance Variables


      private void button7_Click(object sender, EventArgs e)
      {

      }

      #endregion

      

      private void btnDelete_Click(object sender, EventArgs e)
      {

      }

   }
}
