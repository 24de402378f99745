/*
 * Save-as dialog: it takes a name, asks Global.ActiveWorkSpace to save the current profile under
 * it, then shows AfterSaveAs for that name and closes. Unlike NewProfile, it does not check
 * whether the name already exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
   public class ProfileName : System.Windows.Forms.Form
   {
      private System.Windows.Forms.TextBox txtProfileName;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;
      private InputPanel inputPanel1;
      private System.Windows.Forms.MainMenu mainMenu1;
      private System.Windows.Forms.Label label1;

      public ProfileName()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
      }

      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.label1 = new System.Windows.Forms.Label();
         this.txtProfileName = new System.Windows.Forms.TextBox();
         this.btnOK = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
         this.mainMenu1 = new System.Windows.Forms.MainMenu();
         // 
         // label1
         // 
         this.label1.Location = new System.Drawing.Point(15, 15);
         this.label1.Size = new System.Drawing.Size(152, 20);
         this.label1.Text = "Enter a new profile name:";
         // 
         // txtProfileName
         // 
         this.txtProfileName.Location = new System.Drawing.Point(15, 35);
         this.txtProfileName.Size = new System.Drawing.Size(210, 20);
         this.txtProfileName.Text = "";
         // 
         // btnOK
         // 
         this.btnOK.Location = new System.Drawing.Point(65, 75);
         this.btnOK.Size = new System.Drawing.Size(75, 25);
         this.btnOK.Text = "OK";
         this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
         // 
         // btnCancel
         // 
         this.btnCancel.Location = new System.Drawing.Point(150, 75);
         this.btnCancel.Size = new System.Drawing.Size(75, 25);
         this.btnCancel.Text = "Cancel";
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // ProfileName
         // 
         this.BackColor = Color.GhostWhite;
         this.ControlBox = false;
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.txtProfileName);
         this.Controls.Add(this.label1);
         this.Menu = this.mainMenu1;
         this.Text = "Profile Name";

      }

      #region Event Handlers
      private void btnCancel_Click(object sender, EventArgs e)
      {
         this.Close();
      }
      private void btnOK_Click(object sender, EventArgs e)
      {
         // Only an exactly empty name is refused; the dialog stays open.
         if (txtProfileName.Text == "")
         {
            MessageBox.Show("Please enter a profile name.");
            return;
         }
         else
         {
            Global.ActiveWorkSpace.SaveProfile(txtProfileName.Text);
            // AfterSaveAs gets the same text passed to SaveProfile. It is shown modelessly, so
            // this dialog closes right after without waiting for it.
            AfterSaveAs asa = new AfterSaveAs(txtProfileName.Text);
            asa.Show();
            this.Close();
         }
      }

      #endregion
   }
}
