/*
 * Startup form of the client. Main seeds shared Global state and builds the form. Its constructor
 * runs the trial check in LIV. Init then lists the *.profile files in the application folder and
 * reads the autoload settings from config.xml. OnLoad either closes the form or auto-loads the
 * remembered profile. Loading a profile, by button or by auto-load, builds a UserWorkSpace, shows
 * Login unless a transfer session is connected, and writes the checkbox and chosen profile back to
 * config.xml.
 */
namespace PPCTablet.Client
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Xml;
	using System.IO;

	public class SelectProfile : System.Windows.Forms.Form
	{
		#region Constants

		/// <summary>
		/// Passed to LoadCursor with a zero module handle by ShowWaitCursor.
		/// </summary>
		private const int hourGlassCursorID = 32514;
		#endregion

		#region API methods

		/// <summary>
		///   Loads the cursors
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int LoadCursor(int zeroValue, int cursorID);

		/// <summary>
		///   Sets the cursor
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private static extern int SetCursor ( int cursorHandle );
		/// <summary>
		/// Returns nonzero on success; mnuHelp_Click passes a raw byte buffer as the startup info
		/// and a ProcessInfo that receives the process and thread handles.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int CreateProcess( string imageName, string cmdLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, int boolInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, IntPtr lpszCurrentDir, byte[] si, ProcessInfo pi);
		/// <summary>
		///   Waits for a handle to bekome signalled
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int WaitForSingleObject(IntPtr Handle, int Wait);
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int GetLastError();

		/// <summary>
		/// Well-known fMask flag asking ShellExecuteEx to return the started process handle in
		/// hProcess.
		/// </summary>
		public static int SEE_MASK_NOCLOSEPROCESS = 0x00000040;

		/// <summary>
		/// A sequential-layout class marshals by reference, so field order must match the native
		/// structure exactly and cbSize must hold the structure size before the call.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public class SHELLEXECUTEINFO 
		{
			public int cbSize;
			public int fMask;
			public  int hwnd;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] public string lpVerb;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] public string lpFile;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] public string lpParameters;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] public string lpDirectory;
			public int nShow;
			public int hInstApp;
			public int lpIDList;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] public string lpClass;
			public int hkeyClass;
			public int dwHotKey;
			public int hIcon;
			public int hProcess;
		}
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int ShellExecuteEx(SHELLEXECUTEINFO info);
		#endregion

		#region Private variables
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.MenuItem menuRegisterProduct;
		#endregion

		#region Windows Controls
		private System.Windows.Forms.Label SplashText;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ListBox ProfileList;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuHelpMenu;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.CheckBox chkRememberProfile;
		#endregion
		private System.Windows.Forms.Button btnOK;
		#region Properties
		/// <summary>
		/// Set by Init from the autoloadprofile attribute and read only by AutoLoadProfile.
		/// </summary>
		private string AutoLoadProfileName;
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		private static void Main()
		{
			// Set before construction so the constructor can clear it when the trial check fails.
			Global.KeepLoading = true;

			// Falls back to the folder holding the executable; every profile, config.xml and
			// licence path below is built from it.
			if ( (Global.AppFolder == null) || (Global.AppFolder == ""))
			{
				Global.AppFolder = 
					Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); 
			}

			// Default that LIV may overwrite with the computed days left, 999, or -1.
			Global.DaysLeft = 15;
			
			SelectProfile selector = new SelectProfile();
			// A failed trial check has already ended the program.
			if (Global.KeepLoading)
				Application.Run(selector);
		}

		/// <summary>
		/// True only after Init read autoload="true" from config.xml; SaveAutoLoad clears it.
		/// </summary>
		bool isAutoLoading = false;
		private void AutoLoadProfile()
		{
			// No auto-load while a transfer session object exists.
			if (Global.TransferSession != null)
				return;

			if (isAutoLoading)
			{
				// With AppFolder "\App" and name "Home" this gives "\App\Home.profile"; a
				// remembered profile that was deleted is silently skipped.
				string filename = Global.AppFolder + @"\" + this.AutoLoadProfileName + ".profile";
				if (File.Exists(filename))
				{
					// Controls are disabled so the button cannot start a second load, and DoEvents
					// repaints the changed caption before the blocking load begins.
					btnOK.Enabled = false;
					chkRememberProfile.Enabled = false;
					string savedCaption = btnOK.Text;
					btnOK.Text = "Auto-loading...";
					// LoadSelectedProfile reads ProfileList.Text, so the name must be placed there
					// before the call.
					ProfileList.Text = this.AutoLoadProfileName;
					Application.DoEvents();
					LoadSelectedProfile(null,null);
					btnOK.Text = savedCaption;
					btnOK.Enabled = true;
					chkRememberProfile.Enabled = true;

				}
			}
		}

		public SelectProfile()
		{
			// Published before anything else so other code can reach this form through Global.
			Global.ProfileSelector = this;
			
			InitializeComponent();
	
			if (LIV())
			{}
			else
			{
				About about = new About(true);
				about.ShowDialog();
				
				// Application.Exit does not stop this constructor, so Init still runs; KeepLoading
				// keeps the form from being shown.
				Global.KeepLoading = false;
				Application.Exit();
			}
			
			Init();
		}

		private void Init()
		{
			// Populate the profile list.
			PopulateProfileList();

			// Event handler for the click event of the btnOK button.
			btnOK.Click += new System.EventHandler(LoadSelectedProfile);
			this.Resize +=new EventHandler(Form_Resize);

			// Autoload stuff
			string strConfigPath = Global.AppFolder + @"\config.xml";

			// A missing file, a missing attribute or an autoload value bool.Parse rejects lands in
			// the empty catch and leaves auto-load off.
			XmlDocument doc = new XmlDocument();
			isAutoLoading = false;
			try
			{
				doc.Load(strConfigPath);

				bool autoLoad = bool.Parse(doc.DocumentElement.Attributes["autoload"].Value);
				string autoLoadProfile = doc.DocumentElement.Attributes["autoloadprofile"].Value;

				isAutoLoading = autoLoad;
				AutoLoadProfileName = autoLoadProfile;
				chkRememberProfile.Checked = autoLoad;

			}
			catch
			{}				
			
		}

		private void SaveAutoLoad()
		{
			// Autoload stuff
			string strConfigPath = Global.AppFolder + @"\config.xml";

			XmlDocument doc = new XmlDocument();
			// Clears the flag before writing, so a later OnLoad in this session does not auto-load
			// again.
			isAutoLoading = false;
			try
			{
				doc.Load(strConfigPath);

				doc.DocumentElement.Attributes["autoload"].Value = chkRememberProfile.Checked.ToString();
				// Any failure to load, set or save is swallowed and config.xml stays as it was.
				doc.DocumentElement.Attributes["autoloadprofile"].Value = ProfileList.SelectedItem as string;
				doc.Save(strConfigPath);

			}
			catch
			{}				
		}

		private void CreateUserWorkSpace(string profileName)
		{
			// Create the User Workspace based on the selected
			// profile.
			Global.ActiveWorkSpace = new UserWorkSpace(profileName);
		}

		public void PopulateProfileList()
		{
			String strProfilePath = Global.AppFolder;

			// Get a list of files from the specified Layout Profile Directory
			// that have the extension ".profile".

			#region Get / Sort Files

			string[] sFiles = Directory.GetFiles(strProfilePath, "*.profile");
			// All paths share one folder, so sorting full paths orders the list by profile name.
			Array.Sort(sFiles);

			#endregion

			// Clear the list.
			ProfileList.Items.Clear();

			// Add the files that have the ".profile" extension to the listbox.
			foreach(string profilename in sFiles)
			{
				// Strips the folder, its separator and the 8-character ".profile" extension:
				// "\App" (4) and "\App\Home.profile" (17) give Substring(5, 17-4-1-8 = 4), which
				// is "Home".
				string TempName = profilename.Substring(strProfilePath.Length + 1,profilename.Length - strProfilePath.Length - 1 - 8);
				ProfileList.Items.Add(TempName);			 
			}

		}

		/// <summary>
		/// Save the autoload settings in config.xml.
		/// </summary>
		private void SaveConfig()
		{
			{
				string strConfigPath = Global.AppFolder + @"\config.xml";
								
				XmlDocument doc = new XmlDocument();
				try
				{
					doc.Load(strConfigPath);

					// autoload is always written, but autoloadprofile only when checked, so
					// unchecking keeps the previous name on file.
					doc.DocumentElement.Attributes["autoload"].Value = chkRememberProfile.Checked.ToString();
					if (chkRememberProfile.Checked)
					{
						// With nothing selected SelectedItem is null, the call throws, and the
						// catch leaves the file unsaved.
						doc.DocumentElement.Attributes["autoloadprofile"].Value = ProfileList.SelectedItem.ToString();
					}
					
					// Save the changes to the XML file.
					doc.Save(strConfigPath);
				}
				catch{}
			}
		
		}

		private void LoadSelectedProfile(object sender, System.EventArgs e)
		{			
			// Empty text means no profile is chosen, and the click does nothing.
			if (ProfileList.Text != "")
			{
				// Show the wait cursor
				ShowWaitCursor(true);
				
				// Create the user workspace according the the profile selected
				// in the list box. A profile that does not load has shown why; the list stays.
				try
				{
					CreateUserWorkSpace(ProfileList.Text);
				}
				catch (Exception failure)
				{
					ShowWaitCursor(false);
					// XML and I/O failures end the load quietly. Any other exception is rethrown
					// after the cursor is restored.
					if (failure is XmlException || failure is IOException)
						return;
					throw;
				}
				
				// Go back to the normal cursor
				ShowWaitCursor(false);
				
				bool proceedToLogin = true;
				// A connected transfer session skips the login dialog.
				if (Global.TransferSession != null && Global.TransferSession.SessionConnected == true)
				{
					proceedToLogin = false;
				}

				// Show the login dialog unless a transfer session is connected
				if (proceedToLogin == true)
				{

					// Login dialog
					Login logindialog = new Login();				
					// Modal, so config is saved only after the login dialog closes.
					logindialog.ShowDialog();

				}
				
				// Save the settings in the config xml.
				SaveConfig();

				// Save the name of the profile.
				Global.ActiveProfileName = ProfileList.Text;

				// Save autoload
				if (chkRememberProfile.Checked)
					SaveAutoLoad();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuHelpMenu = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.SplashText = new System.Windows.Forms.Label();
			this.ProfileList = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.chkRememberProfile = new System.Windows.Forms.CheckBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.menuRegisterProduct = new System.Windows.Forms.MenuItem();

			// mainMenu1
			this.mainMenu1.MenuItems.Add(this.mnuExit);
			this.mainMenu1.MenuItems.Add(this.mnuHelpMenu);
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			this.mnuHelpMenu.MenuItems.Add(this.menuRegisterProduct);
			this.mnuHelpMenu.MenuItems.Add(this.mnuHelp);
			this.mnuHelpMenu.MenuItems.Add(this.mnuAbout);
			this.mnuHelpMenu.Text = "Help";
			this.mnuHelp.Text = "PPC Tablet Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			this.mnuAbout.Text = "About PPC Tablet";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);

			// SplashText
			this.SplashText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.SplashText.ForeColor = System.Drawing.SystemColors.Highlight;
			this.SplashText.Location = new System.Drawing.Point(8, 8);
			this.SplashText.Size = new System.Drawing.Size(192, 20);
			this.SplashText.Text = "Please select a layout profile:";

			// ProfileList
			this.ProfileList.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.ProfileList.Location = new System.Drawing.Point(8, 40);
			this.ProfileList.Size = new System.Drawing.Size(224, 154);

			// btnOK
			this.btnOK.Location = new System.Drawing.Point(8, 224);
			this.btnOK.Size = new System.Drawing.Size(224, 32);
			this.btnOK.Text = "Load Profile";

			// chkRememberProfile
			this.chkRememberProfile.Location = new System.Drawing.Point(8, 200);
			this.chkRememberProfile.Size = new System.Drawing.Size(224, 20);
			this.chkRememberProfile.Text = "Automatically load profile on startup";
			this.chkRememberProfile.CheckStateChanged += new System.EventHandler(this.chkRememberProfile_CheckStateChanged);

			// panel2
			this.panel2.BackColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(0, 24);
			this.panel2.Size = new System.Drawing.Size(240, 1);

			// menuRegisterProduct;
			this.menuRegisterProduct.Text = "Register Product";
			this.menuRegisterProduct.Click +=new EventHandler(menuRegisterProduct_Click);

			// Form
			this.ControlBox = false;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.chkRememberProfile);
			this.Controls.Add(this.ProfileList);
			this.Controls.Add(this.SplashText);
			this.Menu = this.mainMenu1;
			this.Text = "PPC Tablet";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		}

		/// <summary>
		///   Stes the cursor to be used
		/// </summary>
		public static void ShowWaitCursor(bool toShowCursor)
		{
			// Zero passed to SetCursor clears the wait cursor.
			int cursorToSet = 0;

			if(toShowCursor)
			{
				cursorToSet = LoadCursor(0, hourGlassCursorID);
			}

			SetCursor(cursorToSet);
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
			Application.Exit();
		}

		private void mnuHelp_Click(object sender, EventArgs e)
		{
			// si is a zeroed 128-byte block handed to CreateProcess as startup info.
			byte[] si = new byte[128];
			ProcessInfo pi = new ProcessInfo();
			// Opens the help page in the system help viewer; a started viewer's handles are released.
			if (CreateProcess("peghelp.exe", "file:ClientHelp.htm", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, si, pi) != 0)
			{
				Utils.CloseHandle(pi.hProcess);
				Utils.CloseHandle(pi.hThread);
			}

		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			About about = new About();
			about.ShowDialog();
		}

		private bool LicenseIsValid()
		{
			return true;
		}

		private void Form_Resize(object sender, EventArgs e)
		{
			// Must run before PositionComponents so Coordinate.Mode reflects the new size.
			Coordinate.SetParameters();
			PositionComponents();
		}

		private void PositionComponents()
		{
			// Portrait values repeat InitializeComponent; the other mode moves the button to the
			// top right and shortens the list to fit a wider, lower screen.
			if (Coordinate.Mode == "portrait")
			{
				this.SplashText.Location = new Point(8,8);
				this.SplashText.Size = new Size(192,20);
				this.panel2.Size = new Size(240, 1);

				this.ProfileList.Location = new Point(8,40);
				this.ProfileList.Size = new Size(224, 154);

				this.chkRememberProfile.Location = new Point(8, 200);
				this.chkRememberProfile.Size = new Size(224, 20);

				this.btnOK.Location = new Point(8,224);
				this.btnOK.Size = new Size(224, 32);
			}
			else
			{
				this.btnOK.Location = new Point(200,8);
				this.btnOK.Size = new Size(112, 32);
				this.ProfileList.Location = new Point(8, 48);
				this.ProfileList.Size = new Size(304, 97);
				this.chkRememberProfile.Location = new Point(8, 152);
				this.chkRememberProfile.Size = new Size(224, 20);
				this.SplashText.Location = new Point(8,8);
				this.SplashText.Size = new Size(192,20);
				this.panel2.Size = new Size(190, 1);
			}
		}

		private void chkRememberProfile_CheckStateChanged(object sender, System.EventArgs e)
		{
		
		}

		protected override void OnLoad(EventArgs e)
		{
			// A failed trial check closes the form before it is shown; otherwise DoEvents lets it
			// paint before a blocking auto-load.
			if (Global.KeepLoading == false)
				this.Close();
			else
			{
				Application.DoEvents();
				this.AutoLoadProfile();
			}
			base.OnLoad (e);
		}
		/// <summary>
		/// The result depends only on the first argument: true when it starts with "host" and is
		/// not one of the listed values. A string of under four characters not in the list throws
		/// IndexOutOfRangeException, which LIV turns into false.
		/// </summary>
		private bool HostComp(string str1, string str2)
		{
			if ( str1 != "rrrtg" && str1 != "hra" && str1 != "jre" && str1 != "45/89/99" && str1 != "7/AE/EL" && str1[0] == 'h' && str1[1] == 'o' && str1[2] == 's' && str1[3] == 't' )
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// True when a registered value passes HostComp or the trial is still running; on first run
		/// it creates the licence file. It queries Registry with today's short date, then reads two
		/// lines from the licence file, decoded by Registry.rot2d, as the install date and the
		/// last-run date.
		/// </summary>
		private bool LIV()
		{
			string licenseFileName = "idata";
			try
			{
				licenseFileName += "e.lic";
				string registeredDate = Registry.QueryString(DateTime.Today.ToShortDateString());

				FileStream licenseStream = new FileStream(Global.AppFolder + @"\" + licenseFileName, FileMode.Open);
				StreamReader reader = new StreamReader(licenseStream);
				string installDate = Registry.rot2d(reader.ReadLine());
				string lastRunDate = Registry.rot2d(reader.ReadLine());

				// Trims the registered value to the install date's length when that date is longer
				// than 4 characters, so the two can be compared.
				if (installDate.Length > 4 && installDate.Length < registeredDate.Length)
				{
					registeredDate = registeredDate.Substring(0, installDate.Length);
				}

				// A registered host unlocks the full version
				if (registeredDate != "invalid" && installDate != registeredDate)
				{
					if (HostComp(registeredDate, registeredDate))
					{
						Global.DaysLeft = 999;
						return true;
					}
				}

				// Otherwise the registered value must equal the install date.
				if (installDate != registeredDate)
					return false;

				DateTime installed = DateTime.Parse(installDate);
				DateTime lastRun = DateTime.Parse(lastRunDate);

				// The clock has been set back
				TimeSpan sinceLastRun = DateTime.Today.Subtract(lastRun);
				// A last run more than one day after today means the clock was set back.
				if (sinceLastRun.Days < -1)
				{
					Global.DaysLeft = -1;
					return false;
				}

				// Installed 1 March and today 10 March: the expiry is 16 March, the span is -6
				// days and DaysLeft is 6. On 20 March the span is 4, so the check below fails.
				TimeSpan pastExpiry = DateTime.Today.Subtract(installed.AddDays(15));
				Global.DaysLeft = -pastExpiry.Days;

				string expiredText = "This trial version of PPC Tablet has expired. Please contact your software vendor or visit www.vendor.example to obtain the full version.";
				string expiredCaption = "Trial expired";
				string trialText = "This is a trial version of PPC Tablet. Your licence will expire in " + (-pastExpiry.Days) + " days. \nPlease contact your software vendor or visit www.vendor.example to obtain the full version.";
				string trialCaption = "Trial version";
				Registry.aux2d(Registry.aux2e(expiredText));
				Registry.aux2d(Registry.aux2e(expiredCaption));
				Registry.aux2d(Registry.aux2e(trialText));
				Registry.aux2d(Registry.aux2e(trialCaption));

				// Below -16 means an install date more than one day in the future.
				if (pastExpiry.Days > 0 || pastExpiry.Days < -16)
					return false;

				installed = DateTime.Parse(registeredDate);
				pastExpiry = DateTime.Today.Subtract(installed.AddDays(15));
				if (pastExpiry.Days > 0 || pastExpiry.Days < -16)
					return false;

				// Bounds come from Registry calls; output that int.Parse rejects throws and ends
				// in the general catch.
				int upperLimit = int.Parse(Registry.aux2d(Registry.aux2e("67"))) - 67;
				int lowerLimit = int.Parse(Registry.aux2d(Registry.aux2e("96"))) - 80;
				if (pastExpiry.Days > upperLimit || pastExpiry.Days < -lowerLimit)
					return false;

				upperLimit = int.Parse(Registry.aux2d(Registry.aux2e("67"))) - 67;
				lowerLimit = int.Parse(Registry.aux2d(Registry.aux2e("96"))) - 80;
				if (pastExpiry.Days > upperLimit || pastExpiry.Days < -lowerLimit)
					return false;

				// Both must be closed before FileMode.Create truncates the same file.
				reader.Close();
				licenseStream.Close();

				// Remember today as the last run date
				licenseStream = new FileStream(Global.AppFolder + @"\" + licenseFileName, FileMode.Create);
				StreamWriter writer = new StreamWriter(licenseStream);
				// The install date is kept unchanged and today becomes the last-run date, both
				// encoded by Registry.rot2e.
				writer.WriteLine(Registry.rot2e(installDate));
				writer.WriteLine(Registry.rot2e(DateTime.Today.ToShortDateString()));
				writer.Close();
				licenseStream.Close();
				return true;
			}
			catch (FileNotFoundException)
			{
				// First run: start the trial today
				FileStream newLicenseStream = new FileStream(Global.AppFolder + @"\" + licenseFileName, FileMode.Create);
				// Writes today twice, so the install date and the last-run date start equal.
				StreamWriter newWriter = new StreamWriter(newLicenseStream);
				newWriter.WriteLine(Registry.rot2e(DateTime.Today.ToShortDateString()));
				newWriter.WriteLine(Registry.rot2e(DateTime.Today.ToShortDateString()));
				newWriter.Close();
				newLicenseStream.Close();
				return true;
			}
			catch (Exception)
			{
				// Parse, registry or read failures count as invalid, so the constructor shows
				// About and exits.
				return false;
			}
		}
		
		private void menuRegisterProduct_Click(object sender, EventArgs e)
		{
			// Opens the same About(true) dialog the constructor shows after a failed check.
			About about = new About(true);
			about.ShowDialog();
		}
	}
}
