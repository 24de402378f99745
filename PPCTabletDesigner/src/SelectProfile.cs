/*
 * Lists the profile files in the application folder and turns the chosen one into the active
 * UserWorkSpace. Main picks the start path: a profile named on the command line is loaded at once
 * and its first desktop becomes the main form; otherwise this form becomes the main form. From the
 * form, Edit loads the selected profile and hides the form, Delete removes the file and rebuilds
 * the list, and a resize re-lays the controls for portrait or landscape. The form shares state
 * with the rest of the program through Global: AppFolder, ActiveWorkSpace, ProfileSelector and
 * MutexDesignerRunning.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace PPCTablet.Client
{
	public class SelectProfile : System.Windows.Forms.Form
	{
		const int hourGlassCursorID = 32514;	//	Hour Glass Cursor
		private System.Windows.Forms.MainMenu mainMenu1;

		[DllImport("CoreDll.DLL")]  
		private extern static int LoadCursor(int zeroValue, int cursorID);
		[DllImport("CoreDll.DLL")]  
		private extern static int SetCursor(int cursorHandle);
		[DllImport("CoreDll.DLL")]
		static extern int CreateProcess(
			String imageName,
			String cmdLine,
			IntPtr lpProcessAttributes,
			IntPtr lpThreadAttributes,
			int boolInheritHandles,
			int dwCreationFlags,
			IntPtr lpEnvironment,
			IntPtr lpszCurrentDir,
			byte[] si,
			ProcessInfo pi
			);


		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.ListBox ProfileList;
		private System.Windows.Forms.Label lblEditProfile;
		private System.Windows.Forms.Label lblNewProfile;
		private System.Windows.Forms.Panel pnlDivider;
		/// <summary>
		/// Holds the profile name passed on the command line, with ".profile" removed, or null when
		/// the program starts without arguments.
		/// </summary>
		static private string LoadFromClient;



		public SelectProfile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The list is filled before the Edit handler is attached, so the first click already
			// sees the folder's profiles.
			PopulateProfileList();

			btnEdit.Click += new EventHandler(LoadSelectedProfile);
			this.Resize += new EventHandler(Form_Resize);

			// Publishes this form through Global.ProfileSelector, so SwitchProfile can be called
			// on it from elsewhere.
			Global.ProfileSelector = this;
		}


		// called when the user wants to switch profiles in runtime
		public void SwitchProfile(string profileName)
		{
			// hide the current desktop 
			
			UserWorkSpace wp = Global.ActiveWorkSpace;
			if (wp != null)
			{
				// OpenedDesktops holds Desktop objects, so the cast picks the one currently shown.
				Desktop currentDesktop = (Desktop)wp.OpenedDesktops[wp.ActiveDesktopIndex];
				currentDesktop.Hide();
			}

			// load the new profile
			LoadProfileByName(profileName);
		}


		public void PopulateProfileList()
		{
			string foldername;

			// The folder is worked out once from the assembly's location and cached in
			// Global.AppFolder; both this method and Main do this, whichever runs first.
			if (Global.AppFolder == null  || Global.AppFolder == "")
			{
				foldername = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				Global.AppFolder = foldername;
			}
			else
			{
				foldername = Global.AppFolder;
			}


			// Only names ending in ".profile" are listed; sorting them makes the list
			// alphabetical.
			string[] allfiles = System.IO.Directory.GetFiles(foldername, "*.profile");
			Array.Sort(allfiles);

			// Clearing first lets the method be called again after a delete without duplicate
			// entries.
			ProfileList.Items.Clear();
			string info;
			foreach (string fileinfo in allfiles)
			{			
				// Cuts the folder prefix and its separator from the front and the 8 characters of
				// ".profile" from the end; for folder "\App" (4 characters) and file
				// "\App\Home.profile" (17 characters) this is Substring(5, 4), giving "Home".
				info = fileinfo.Substring(foldername.Length+1, fileinfo.Length-foldername.Length-1-8);
				
				ProfileList.Items.Add(info);
			}

			
		}



		private void LoadSelectedProfile(object sender, EventArgs e)
		{
			// An empty Text means nothing is selected, so the click does nothing.
			if (ProfileList.Text != "")
			{
				// A profile that does not load has shown why; the list stays.
				try
				{
					LoadProfileByName(ProfileList.Text);
				}
				catch (Exception failure)
				{
					// The hourglass set by LoadProfileByName is still up when the load throws, so
					// it is cleared here before deciding.
					ShowWaitCursor(false);
					// Only XML and file errors are swallowed, because UserWorkSpace.LoadProfile
					// has already shown them in a message box; any other exception is passed on.
					if (failure is System.Xml.XmlException || failure is IOException)
						return;
					throw;
				}

				//hide this form
				Hide();
			}
		}


		private void LoadProfileByName(string profileName)
		{
			// The wait cursor brackets the whole workspace construction, which loads the file,
			// sets the coordinates and builds every desktop.
			ShowWaitCursor(true);
			// replace the current workspace with the new one
			Global.ActiveWorkSpace = new UserWorkSpace(profileName);
			ShowWaitCursor(false);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.lblEditProfile = new System.Windows.Forms.Label();
			this.ProfileList = new System.Windows.Forms.ListBox();
			this.btnEdit = new System.Windows.Forms.Button();
			this.pnlDivider = new System.Windows.Forms.Panel();
			this.btnDelete = new System.Windows.Forms.Button();
			this.lblNewProfile = new System.Windows.Forms.Label();
			this.btnNew = new System.Windows.Forms.Button();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuExit);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.mnuHelp);
			this.menuItem2.MenuItems.Add(this.mnuAbout);
			this.menuItem2.Text = "Help";
			// 
			// mnuHelp
			// 
			this.mnuHelp.Text = "PPC Designer Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "About PPC Designer";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// lblEditProfile
			// 
			this.lblEditProfile.Location = new System.Drawing.Point(16, 88);
			this.lblEditProfile.Size = new System.Drawing.Size(200, 20);
			this.lblEditProfile.Text = "Or select a profile to edit or delete:";
			// 
			// ProfileList
			// 
			this.ProfileList.Location = new System.Drawing.Point(24, 112);
			this.ProfileList.Size = new System.Drawing.Size(192, 100);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(24, 224);
			this.btnEdit.Size = new System.Drawing.Size(88, 32);
			this.btnEdit.Text = "Edit";
			// 
			// pnlDivider
			// 
			this.pnlDivider.BackColor = System.Drawing.Color.Black;
			this.pnlDivider.Location = new System.Drawing.Point(8, 80);
			this.pnlDivider.Size = new System.Drawing.Size(224, 1);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(128, 224);
			this.btnDelete.Size = new System.Drawing.Size(88, 32);
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// lblNewProfile
			// 
			this.lblNewProfile.Location = new System.Drawing.Point(16, 16);
			this.lblNewProfile.Size = new System.Drawing.Size(200, 20);
			this.lblNewProfile.Text = "You can create a new profile:";
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(128, 40);
			this.btnNew.Size = new System.Drawing.Size(88, 32);
			this.btnNew.Text = "New Profile";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// SelectProfile
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.ControlBox = false;
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.lblNewProfile);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.pnlDivider);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.ProfileList);
			this.Controls.Add(this.lblEditProfile);
			this.Menu = this.mainMenu1;
			this.Text = "PPC Tablet";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;

		}

		static void Main(string[] args) 
		{
			if (args.Length >= 1)
			{
				// With initial ownership requested, the named mutex is held by this process for as
				// long as the handle in Global.MutexDesignerRunning lives.
				Global.MutexDesignerRunning = Utils.CreateMutex(System.IntPtr.Zero, true, "PPCTabletDesignerRunning");
		
				if (Global.AppFolder == null  || Global.AppFolder == "")
				{
					Global.AppFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				}


				LoadFromClient = args[0];

				ShowWaitCursor(true);

				// Lets the argument be given with or without the extension: "Home.profile" and
				// "Home" both become "Home".
				LoadFromClient = LoadFromClient.Replace(".profile","");
				Global.ActiveWorkSpace = new UserWorkSpace(LoadFromClient);
				// The profile is loaded, so the hourglass goes before the desktop takes over.
				ShowWaitCursor(false);
				// LoadDesktops has made the first desktop active, so that desktop is the main form
				// and closing it ends the program.
				Application.Run(Global.ActiveWorkSpace.OpenedDesktops[Global.ActiveWorkSpace.ActiveDesktopIndex] as Desktop);
			}


			else
			{
				LoadFromClient = null;

				SelectProfile form = new SelectProfile();
				// Without arguments this form is the main form; hiding it after Edit keeps the
				// message loop running.
				Application.Run(form);
			}


		}
		
		public static void ShowWaitCursor(bool toShowCursor)
		{
			int cursorHandle = 0;	//	0 is to restore

			if (toShowCursor)
			{
				// Passing 0 as the first argument loads a system cursor rather than one from a
				// module.
				cursorHandle = LoadCursor(0, hourGlassCursorID);
			}

			// Each call with true needs a later call with false, since setting handle 0 is what
			// takes the hourglass away.
			SetCursor(cursorHandle);
		}
		
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Button2 is the default, so pressing Enter answers No and keeps the file.
			DialogResult result = MessageBox.Show("Are you sure you want to delete this profile?","Confirmation",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);


			if (result == DialogResult.Yes)
			{
				File.Delete(Global.AppFolder + "\\" + ProfileList.Text +".profile");
				// The list is rebuilt from the folder, so it matches what is left on disk.
				PopulateProfileList();
			}
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			NewProfile form = new NewProfile();
			form.Show();
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Close();
			// Closing this form alone would not end the program when desktops are open, so the
			// whole message loop is stopped.
			Application.Exit(); // totally exit

		}

		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			const int STARTUPINFO_SIZE = 128;

			ProcessInfo pi = new ProcessInfo();
			// A zero-filled block stands in for the startup-info structure that CreateProcess
			// expects.
			byte[] si = new byte[STARTUPINFO_SIZE];
		
			// A failed start is silent; a started viewer's handles are released.
			if (CreateProcess("peghelp.exe", "file:DesignerHelp.htm", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, si, pi) != 0)
			{
				// Closing these handles only releases them; the help viewer keeps running.
				Utils.CloseHandle(pi.hProcess);
				Utils.CloseHandle(pi.hThread);
			}


		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			About form = new About();
			form.Show();

		}

		private void Form_Resize(object sender, EventArgs e)
		{
			// Coordinate is refreshed first because PositionComponents reads Coordinate.Mode.
			Coordinate.SetParameters();
			PositionComponents();
		}

		private void PositionComponents()
		{
			// The portrait values repeat those in InitializeComponent; the landscape layout moves
			// the three buttons into a column at x 195, beside a narrower list.
			if (Coordinate.Mode == "portrait")
			{
				this.lblEditProfile.Location = new System.Drawing.Point(16, 88);
				this.lblEditProfile.Size = new System.Drawing.Size(200, 20);
				this.ProfileList.Location = new System.Drawing.Point(24, 112);
				this.ProfileList.Size = new System.Drawing.Size(192, 100);
				this.btnEdit.Location = new System.Drawing.Point(24, 224);
				this.btnEdit.Size = new System.Drawing.Size(88, 32);
				this.pnlDivider.Location = new System.Drawing.Point(8, 80);
				this.pnlDivider.Size = new System.Drawing.Size(224, 1);
				this.btnDelete.Location = new System.Drawing.Point(128, 224);
				this.btnDelete.Size = new System.Drawing.Size(88, 32);
				this.btnNew.Location = new System.Drawing.Point(128, 40);
				this.btnNew.Size = new System.Drawing.Size(88, 32);
			}
			else
			{
				this.lblEditProfile.Location = new System.Drawing.Point(15, 55);
				this.lblEditProfile.Size = new System.Drawing.Size(200, 20);
				this.ProfileList.Location = new System.Drawing.Point(20, 75);
				this.ProfileList.Size = new System.Drawing.Size(165, 100);
				this.btnEdit.Location = new System.Drawing.Point(195, 75);
				this.btnEdit.Size = new System.Drawing.Size(80, 32);
				this.pnlDivider.Location = new System.Drawing.Point(15, 45);
				this.pnlDivider.Size = new System.Drawing.Size(260, 1);
				this.btnDelete.Location = new System.Drawing.Point(195, 120);
				this.btnDelete.Size = new System.Drawing.Size(80, 32);
				this.btnNew.Location = new System.Drawing.Point(195, 5);
				this.btnNew.Size = new System.Drawing.Size(80, 32);
			}
		}
		
	}
}
