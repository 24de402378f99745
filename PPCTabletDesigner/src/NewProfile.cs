/*
 * Dialog that creates a profile: it takes a name, writes a starter workspace file for it in
 * Global.AppFolder and then switches the application to that profile. If a file with that name
 * already exists, the user must confirm the overwrite. Cancel or a declined overwrite leaves the
 * files and the active profile untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.WindowsCE.Forms;




namespace PPCTablet.Client
{
   public class NewProfile : System.Windows.Forms.Form
   {
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.MainMenu mainMenu1;
      private InputPanel inputPanel1;
      private System.Windows.Forms.TextBox txtProfileName;

      #region Instance Variables

      #endregion

      public NewProfile()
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
         this.mainMenu1 = new System.Windows.Forms.MainMenu();
         this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
         // 
         // label1
         // 
         this.label1.Location = new System.Drawing.Point(10, 16);
         this.label1.Size = new System.Drawing.Size(160, 20);
         this.label1.Text = "Enter a new profile name:";
         // 
         // txtProfileName
         // 
         this.txtProfileName.Location = new System.Drawing.Point(15, 40);
         this.txtProfileName.Size = new System.Drawing.Size(210, 20);
         this.txtProfileName.Text = "";
         // 
         // btnOK
         // 
         this.btnOK.Location = new System.Drawing.Point(65, 80);
         this.btnOK.Size = new System.Drawing.Size(75, 25);
         this.btnOK.Text = "OK";
         this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
         // 
         // btnCancel
         // 
         this.btnCancel.Location = new System.Drawing.Point(150, 80);
         this.btnCancel.Size = new System.Drawing.Size(75, 25);
         this.btnCancel.Text = "Cancel";
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // NewProfile
         // 
         this.BackColor = Color.GhostWhite;
         this.ControlBox = false;
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.txtProfileName);
         this.Controls.Add(this.label1);
         this.Menu = this.mainMenu1;
         this.Text = "New Profile";

      }

      #region Event Handlers
      private void btnCancel_Click(object sender, EventArgs e)
      {
         this.Close();
      }

      private void btnOK_Click(object sender, EventArgs e)
      {
         string pName = "";
         bool okToSave = false;
         DialogResult returnValue;

         // Only an exactly empty string is rejected; a name of spaces passes through.
         if (txtProfileName.Text == "")
         {
            MessageBox.Show("Please enter a profile name.");
            return;
         }
         else
         {
            pName = txtProfileName.Text;
            // Example: a name of "Work" gives Global.AppFolder + "\Work.profile".
            string path = Global.AppFolder + "\\" + pName + ".profile";

            if (File.Exists(path))
            {
               // Button2 makes "No" the default, so a careless confirm does not overwrite.
               returnValue = MessageBox.Show("This profile name already exists. Do you want to overwrite it?", "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
               if (returnValue == DialogResult.Yes)
               {
                  okToSave = true;
               }
            }
            else
            {
               okToSave = true;
            }

            // After "No" nothing is written and the dialog stays open for another name.
            if (okToSave)
            {
               int desktopW;
               int desktopH;

               desktopW = Screen.PrimaryScreen.Bounds.Width;
               desktopH = Screen.PrimaryScreen.Bounds.Height;

               // The workspace is sized to the current screen: a 240x320 screen gives w="240"
               // h="320". It holds one empty desktop with a 10x10 grid, not snapped.
               string newFile = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><" + "workspace w=\"" + desktopW.ToString() + "\" h=\"" + desktopH.ToString() + "\">" +
                  "\t<desktop description=\"NewDesktop\" gridX=\"10\" gridY=\"10\"   snappedToGrid=\"False\"></desktop></workspace>";
             

               // The file must be fully written and closed before SwitchProfile runs, since the
               // switch comes after it. StreamWriter replaces any existing file, which is why
               // confirmation is needed first.
               StreamWriter sw = new StreamWriter(path);
               sw.Write(newFile);
               sw.Close();

               // The selector is created on first use so that SwitchProfile always has an instance
               // to run on.
               if (Global.ProfileSelector == null)
                  Global.ProfileSelector = new SelectProfile();
               Global.ProfileSelector.SwitchProfile(pName);
               this.Close();

            }

         }
      }
      #endregion
   }
}
