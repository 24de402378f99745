/*
 * Shows the client's connection dialog, with tabs for the host and port, the account, and
 * connection options. The constructors fill the fields from hosts.xml in the application folder,
 * using the most recently used host. OnLoad may then connect at once if config.xml has autoconnect
 * set and the constructor allowed it. Connect saves the host list and the autoconnect flag, then
 * opens a session through SessionConnector. On success it puts the session in the first slot of
 * the active workspace and closes the form. Saved passwords are stored as Base64 of a reversible
 * byte-wise XOR, and the layout switches between portrait and landscape on resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
	public class Login : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnConnect;
		private System.Windows.Forms.TextBox txtHostAddress;
		private System.Xml.XmlDocument HostList;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Label lblPort;
		private int LastKnownPort;
		private System.Windows.Forms.Label lblLogin;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.CheckBox chkRememberPass;
		private System.Windows.Forms.CheckBox checkEncryption;
		private System.Windows.Forms.TabPage tabHost;
		private System.Windows.Forms.TabPage tabOptions;
		private System.Windows.Forms.CheckBox chkAutoLogin;
		private System.Windows.Forms.Label lblHostAddress;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabCredentials;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.RadioButton optLoginConnect;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.RadioButton optTryConnect;
		private System.Windows.Forms.Label lblNote;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.ComboBox comboHosts;
		private string LastKnownAddress;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.MenuItem menuRegisterProduct;
		/// <summary>
		/// Saved hosts read by LoadLRU, most recent first; SaveLRU and
		/// comboHosts_SelectedIndexChanged read it again.
		/// </summary>
		private HostsInfo HostsConfigInfo;
		/// <summary>
		/// Set by the constructors and passed to LoadAutoLogin from OnLoad.
		/// </summary>
		private bool AutoLogin;

		/// <summary>
		/// Default constructor; it sets AutoLogin to true, so OnLoad may connect at once when
		/// config.xml allows it.
		/// </summary>
		public Login()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			HostsConfigInfo=new HostsInfo();
			// The combo box takes the text box's rectangle, so the second assignment leaves both
			// controls on that same area; the combo is then made 14 pixels wider.
			comboHosts.Bounds=txtHostAddress.Bounds;
			txtHostAddress.Bounds=comboHosts.Bounds;
      
			comboHosts.Width+=14;
			
			// Starts in no-account mode, with the credential fields disabled and encryption on;
			// LoadLRU runs afterwards and overrides these with the most recent saved host.
			optTryConnect.Checked=true;
			DisableCredentials(null,null);
			checkEncryption.Checked=true;
			LoadLRU();
			this.Resize+=new EventHandler(Form_Resize);
			inputPanel1.Enabled=true;
			txtHostAddress.Focus();
			txtHostAddress.SelectAll();
			AutoLogin=true;
		}

		/// <summary>
		/// Same setup as the default constructor, but autoload decides whether OnLoad may attempt
		/// an automatic connection.
		/// </summary>
		public Login(bool autoload)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			HostsConfigInfo=new HostsInfo();
			comboHosts.Bounds=txtHostAddress.Bounds;
			txtHostAddress.Bounds=comboHosts.Bounds;
      
			comboHosts.Width+=14;
			
			optTryConnect.Checked=true;
			DisableCredentials(null,null);
			checkEncryption.Checked=true;
			LoadLRU();
			this.Resize+=new EventHandler(Form_Resize);
			inputPanel1.Enabled=true;
			txtHostAddress.Focus();
			txtHostAddress.SelectAll();
			AutoLogin=autoload;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Login));
			this.lblHostAddress = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuRegisterProduct = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.btnConnect = new System.Windows.Forms.Button();
			this.txtHostAddress = new System.Windows.Forms.TextBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.lblLogin = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.chkRememberPass = new System.Windows.Forms.CheckBox();
			this.checkEncryption = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabHost = new System.Windows.Forms.TabPage();
			this.comboHosts = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.tabCredentials = new System.Windows.Forms.TabPage();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.optLoginConnect = new System.Windows.Forms.RadioButton();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.optTryConnect = new System.Windows.Forms.RadioButton();
			this.lblNote = new System.Windows.Forms.Label();
			this.tabOptions = new System.Windows.Forms.TabPage();
			this.chkAutoLogin = new System.Windows.Forms.CheckBox();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// lblHostAddress
			// 
			this.lblHostAddress.Location = new System.Drawing.Point(16, 40);
			this.lblHostAddress.Size = new System.Drawing.Size(192, 15);
			this.lblHostAddress.Text = "Host name or IP address:";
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
			this.menuItem2.MenuItems.Add(this.menuRegisterProduct);
			this.menuItem2.MenuItems.Add(this.mnuHelp);
			this.menuItem2.MenuItems.Add(this.mnuAbout);
			this.menuItem2.Text = "Help";
			// 
			// menuRegisterProduct
			// 
			this.menuRegisterProduct.Text = "Register Product";
			this.menuRegisterProduct.Click += new System.EventHandler(this.menuRegisterProduct_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Text = "PPC Tablet Help";
			this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Text = "About PPC Tablet";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// btnConnect
			// 
			this.btnConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.btnConnect.Location = new System.Drawing.Point(128, 96);
			this.btnConnect.Size = new System.Drawing.Size(96, 32);
			this.btnConnect.Text = "Connect";
			this.btnConnect.Click += new System.EventHandler(this.Connect);
			// 
			// txtHostAddress
			// 
			this.txtHostAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.txtHostAddress.Location = new System.Drawing.Point(16, 56);
			this.txtHostAddress.Size = new System.Drawing.Size(192, 22);
			this.txtHostAddress.Text = "";
			// 
			// txtPort
			// 
			this.txtPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.txtPort.Location = new System.Drawing.Point(16, 96);
			this.txtPort.Size = new System.Drawing.Size(96, 22);
			this.txtPort.Text = "";
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(16, 80);
			this.lblPort.Size = new System.Drawing.Size(48, 15);
			this.lblPort.Text = "Port:";
			// 
			// lblLogin
			// 
			this.lblLogin.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblLogin.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblLogin.Location = new System.Drawing.Point(8, 8);
			this.lblLogin.Size = new System.Drawing.Size(208, 15);
			this.lblLogin.Text = "Connect to Host PC";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(0, 24);
			this.panel2.Size = new System.Drawing.Size(240, 1);
			// 
			// chkRememberPass
			// 
			this.chkRememberPass.Checked = true;
			this.chkRememberPass.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRememberPass.Location = new System.Drawing.Point(8, 40);
			this.chkRememberPass.Size = new System.Drawing.Size(224, 20);
			this.chkRememberPass.Text = "Remember username and password";
			// 
			// checkEncryption
			// 
			this.checkEncryption.Location = new System.Drawing.Point(8, 16);
			this.checkEncryption.Size = new System.Drawing.Size(207, 22);
			this.checkEncryption.Text = "Encrypt this connection (slower)";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabHost);
			this.tabControl1.Controls.Add(this.tabCredentials);
			this.tabControl1.Controls.Add(this.tabOptions);
			this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(234, 260);
			// 
			// tabHost
			// 
			this.tabHost.Controls.Add(this.txtHostAddress);
			this.tabHost.Controls.Add(this.lblLogin);
			this.tabHost.Controls.Add(this.txtPort);
			this.tabHost.Controls.Add(this.lblPort);
			this.tabHost.Controls.Add(this.panel2);
			this.tabHost.Controls.Add(this.btnConnect);
			this.tabHost.Controls.Add(this.lblHostAddress);
			this.tabHost.Controls.Add(this.comboHosts);
			this.tabHost.Controls.Add(this.pictureBox1);
			this.tabHost.Location = new System.Drawing.Point(4, 4);
			this.tabHost.Size = new System.Drawing.Size(226, 232);
			this.tabHost.Text = "Host";
			this.tabHost.EnabledChanged += new System.EventHandler(this.tabHost_EnabledChanged);
			// 
			// comboHosts
			// 
			this.comboHosts.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular);
			this.comboHosts.Location = new System.Drawing.Point(56, 88);
			this.comboHosts.Size = new System.Drawing.Size(168, 28);
			this.comboHosts.SelectedIndexChanged += new System.EventHandler(this.comboHosts_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 136);
			this.pictureBox1.Size = new System.Drawing.Size(144, 96);
			this.pictureBox1.ParentChanged += new System.EventHandler(this.pictureBox1_ParentChanged);
			// 
			// tabCredentials
			// 
			this.tabCredentials.Controls.Add(this.txtUserName);
			this.tabCredentials.Controls.Add(this.optLoginConnect);
			this.tabCredentials.Controls.Add(this.txtPassword);
			this.tabCredentials.Controls.Add(this.lblUserName);
			this.tabCredentials.Controls.Add(this.lblPassword);
			this.tabCredentials.Controls.Add(this.optTryConnect);
			this.tabCredentials.Controls.Add(this.lblNote);
			this.tabCredentials.Location = new System.Drawing.Point(4, 4);
			this.tabCredentials.Size = new System.Drawing.Size(226, 232);
			this.tabCredentials.Text = "Credentials";
			// 
			// txtUserName
			// 
			this.txtUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtUserName.Location = new System.Drawing.Point(115, 35);
			this.txtUserName.Text = "";
			// 
			// optLoginConnect
			// 
			this.optLoginConnect.Location = new System.Drawing.Point(9, 15);
			this.optLoginConnect.Size = new System.Drawing.Size(221, 20);
			this.optLoginConnect.Text = "Log in with your Windows account";
			this.optLoginConnect.CheckedChanged += new System.EventHandler(this.optLoginConnect_CheckedChanged);
			// 
			// txtPassword
			// 
			this.txtPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtPassword.Location = new System.Drawing.Point(115, 60);
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(25, 40);
			this.lblUserName.Size = new System.Drawing.Size(85, 24);
			this.lblUserName.Text = "User name:";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(25, 65);
			this.lblPassword.Size = new System.Drawing.Size(85, 16);
			this.lblPassword.Text = "Password:";
			// 
			// optTryConnect
			// 
			this.optTryConnect.Location = new System.Drawing.Point(9, 90);
			this.optTryConnect.Size = new System.Drawing.Size(221, 20);
			this.optTryConnect.Text = "Try to connect without an account";
			this.optTryConnect.CheckedChanged += new System.EventHandler(this.optTryConnect_CheckedChanged);
			// 
			// lblNote
			// 
			this.lblNote.Enabled = false;
			this.lblNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblNote.Location = new System.Drawing.Point(25, 115);
			this.lblNote.Size = new System.Drawing.Size(195, 60);
			this.lblNote.Text = "(Host PC can choose to accept or reject your connection request.)";
			// 
			// tabOptions
			// 
			this.tabOptions.Controls.Add(this.chkAutoLogin);
			this.tabOptions.Controls.Add(this.checkEncryption);
			this.tabOptions.Controls.Add(this.chkRememberPass);
			this.tabOptions.Location = new System.Drawing.Point(4, 4);
			this.tabOptions.Size = new System.Drawing.Size(226, 232);
			this.tabOptions.Text = "Options";
			// 
			// chkAutoLogin
			// 
			this.chkAutoLogin.Location = new System.Drawing.Point(8, 64);
			this.chkAutoLogin.Size = new System.Drawing.Size(216, 20);
			this.chkAutoLogin.Text = "Automatic log-in without prompting";
			this.chkAutoLogin.CheckStateChanged += new System.EventHandler(this.chkAutoLogin_CheckStateChanged);
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
			// 
			// Login
			// 
			this.ClientSize = new System.Drawing.Size(234, 265);
			this.ControlBox = false;
			this.Controls.Add(this.tabControl1);
			this.Menu = this.mainMenu1;
			this.Text = "PPC Tablet";
		}
		#endregion
		
		#region Events
		private void LoadLRU()
		{
			string xmlfile=Global.AppFolder+"\\hosts.xml";
			
			try
			{
				// Any failure loading the document, such as a missing hosts.xml, is swallowed and
				// leaves the host list empty.
				HostList=new XmlDocument();
				HostList.Load(xmlfile);
				foreach(XmlNode n in HostList.DocumentElement.ChildNodes)
				{
					try
					{
						// A node with no address, or a port that int.Parse rejects, is dropped by
						// the outer catch; each optional attribute has its own catch, so a missing
						// or bad one keeps the HostInfo default.
						HostsInfo.HostInfo hi=new HostsInfo.HostInfo();
						hi.HostAddress=n.Attributes["address"].Value;
						hi.Port=int.Parse(n.Attributes["port"].Value);
						try
						{
							hi.Username=n.Attributes["username"].Value;
						}
						catch{}
						try
						{
							hi.Password=Decrypt(n.Attributes["password"].Value);
						}
						catch{}
						try
						{
							hi.Secure=bool.Parse(n.Attributes["secure"].Value);
						}
						catch{}
						try
						{
							hi.RememberPass=bool.Parse(n.Attributes["rememberpass"].Value);
						}
						catch{}
						try
						{
							hi.NoCredentials=bool.Parse(n.Attributes["nocredentials"].Value);
						}
						catch{}
						HostsConfigInfo.Hosts.Add(hi);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			for(int i=0;i<HostsConfigInfo.Hosts.Count;i++)
			{
				comboHosts.Items.Add(HostsConfigInfo.Hosts[i]);
			}
			// Set default values from the last host
			if(HostsConfigInfo.Hosts.Count>0)
			{
				// Index 0 is the most recently used host, because SaveLRU writes the host being
				// connected to first.
				HostsInfo.HostInfo hi=(HostsInfo.HostInfo)HostsConfigInfo.Hosts[0];
				optLoginConnect.Checked=!hi.NoCredentials;
				optTryConnect.Checked=!optLoginConnect.Checked;
				txtHostAddress.Text=hi.HostAddress;
				txtPassword.Text=hi.Password;
				txtUserName.Text=hi.Username;
				txtPort.Text=hi.Port.ToString();
				checkEncryption.Checked=hi.Secure;
				chkRememberPass.Checked=hi.RememberPass;
				// A stored username forces the remember box on even when rememberpass was saved as
				// False.
				if(hi.Username!=null && hi.Username.Length>0)
				{
					chkRememberPass.Checked=true;
				}
			}
		}
		/// <summary>
		/// No exception is caught here, so a missing or unreadable config.xml throws out of Connect
		/// before the connection attempt; the flag is written as "True" or "False".
		/// </summary>
		private void SaveAutoConnect()
		{
			// Autologin was already set
			string xmlfile=Global.AppFolder+"\\config.xml";
			XmlDocument config=new XmlDocument();
			config.Load(xmlfile);
			if(config.DocumentElement.Attributes["autoconnect"]==null)
			{
				config.DocumentElement.Attributes.Append(config.CreateAttribute("autoconnect"));
			}
			config.DocumentElement.Attributes["autoconnect"].Value=chkAutoLogin.Checked.ToString();
			config.Save(xmlfile);
			
		}
		/// <summary>
		/// Rewrites hosts.xml as a most-recently-used list: the current form values first, then the
		/// older entries in their existing order. Any failure is swallowed, which leaves the
		/// previous file or none.
		/// </summary>
		private void SaveLRU()
		{
			string xmlfile=Global.AppFolder+"\\hosts.xml";
			try
			{
				XmlDocument xmldoc=new XmlDocument();
				XmlElement hosts=xmldoc.CreateElement("hosts");

				// Index of the saved entry whose address matches the typed one exactly, or -1;
				// that entry is skipped below so it appears only once.
				int NewPos=-1;
				for(int i=0;i<HostsConfigInfo.Hosts.Count;i++)
				{
					HostsInfo.HostInfo hi=(HostsInfo.HostInfo)HostsConfigInfo.Hosts[i];
					if(hi.HostAddress==txtHostAddress.Text)
					{
						NewPos=i;
						break;
					}
				}

				XmlNode host=xmldoc.CreateElement("host");
				host.Attributes.Append(xmldoc.CreateAttribute("address"));
				host.Attributes.Append(xmldoc.CreateAttribute("port"));
				host.Attributes.Append(xmldoc.CreateAttribute("username"));
				host.Attributes.Append(xmldoc.CreateAttribute("password"));
				host.Attributes.Append(xmldoc.CreateAttribute("secure"));
				host.Attributes.Append(xmldoc.CreateAttribute("rememberpass"));
				host.Attributes.Append(xmldoc.CreateAttribute("nocredentials"));

				host.Attributes["address"].Value=txtHostAddress.Text;
				host.Attributes["port"].Value=txtPort.Text;
				host.Attributes["nocredentials"].Value=optTryConnect.Checked.ToString();
				
				// Without remember, the username and password attributes still exist but stay
				// empty; if Encrypt throws, only the password stays empty.
				if(chkRememberPass.Checked)
				{
					host.Attributes["username"].Value=txtUserName.Text;
					try
					{
						host.Attributes["password"].Value=Encrypt(txtPassword.Text);
					}
					catch
					{
					}
				}
				host.Attributes["secure"].Value=checkEncryption.Checked.ToString();
				host.Attributes["rememberpass"].Value=chkRememberPass.Checked.ToString();

				hosts.AppendChild(host);

				for(int i=0;i<HostsConfigInfo.Hosts.Count;i++)
				{
					if(i!=NewPos)
					{
						HostsInfo.HostInfo hi=(HostsInfo.HostInfo)HostsConfigInfo.Hosts[i];
						XmlNode nhost=xmldoc.CreateNode(XmlNodeType.Element,"host","");
						nhost.Attributes.Append(xmldoc.CreateAttribute("address"));
						nhost.Attributes.Append(xmldoc.CreateAttribute("port"));
						nhost.Attributes.Append(xmldoc.CreateAttribute("username"));
						nhost.Attributes.Append(xmldoc.CreateAttribute("password"));
						nhost.Attributes.Append(xmldoc.CreateAttribute("secure"));
						nhost.Attributes.Append(xmldoc.CreateAttribute("rememberpass"));
						nhost.Attributes.Append(xmldoc.CreateAttribute("nocredentials"));

						nhost.Attributes["address"].Value=hi.HostAddress;
						nhost.Attributes["port"].Value=hi.Port.ToString();
						nhost.Attributes["nocredentials"].Value=hi.NoCredentials.ToString();
				
						if(hi.RememberPass)
						{
							nhost.Attributes["username"].Value=hi.Username;
							try
							{
								nhost.Attributes["password"].Value=Encrypt(hi.Password);
							}
							catch
							{
							}
						}
						nhost.Attributes["secure"].Value=hi.Secure.ToString();
						nhost.Attributes["rememberpass"].Value=hi.RememberPass.ToString();
						hosts.AppendChild(nhost);
						// Stops after writing index 6, or index 7 when 6 was skipped as the
						// current host. For example, with NewPos 3 it writes 0, 1, 2, 4, 5 and 6,
						// so at most seven older hosts follow the new one.
						if(i>5)
						{
							break;
						}
					}
				}
				xmldoc.AppendChild(hosts);
				xmldoc.Save(xmlfile);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Returns "" for an empty string. Otherwise it XORs each UTF-16 byte of the password with
		/// a running key taken from four evolving integers, then Base64-encodes the result. Decrypt
		/// repeats the same sequence to undo it.
		/// </summary>
		private string Encrypt(string pass)
		{
			if(pass=="")
			{
				return "";
			}
			int d1=0x290;
			int d2=0x4d;
			int d3=0x63;
			int d4=0x7A119;
			int d5=0x58A4720;

			// Unicode here is UTF-16 little-endian, two bytes per character, so "ab" becomes four
			// bytes, each masked separately.
			byte[] bpass=System.Text.Encoding.Unicode.GetBytes(pass);

			for(int i=0;i<bpass.Length;i++)
			{
				
				d1-=0x21;
				d2+=d1*2;
				d4--;
				d5/=3;
				// Parses as d1 -= d1++ + d2++ + d3++ + d4-- - 5. The left d1 is read before the
				// increment, so d1 becomes its old value minus the sum, while d2 and d3 each rise
				// by one and d4 falls by one.
				d1-=d1+++d2+++d3+++d4---5;

				int plainByte=bpass[i];
				// Only the low eight bits of the XOR survive the cast back to byte.
				plainByte^=d1^d2^d3^d4;
				bpass[i]=(byte)plainByte;

				d3+=79+(d2++)+d5;
			}
			return System.Convert.ToBase64String(bpass,0,bpass.Length);
		}
		/// <summary>
		/// Uses the same start values and the same state updates as Encrypt, so XOR with the
		/// identical key sequence restores the original bytes. Malformed Base64 throws here, and
		/// LoadLRU catches that, leaving the password at its default.
		/// </summary>
		private string Decrypt(string pass)
		{
			if(pass=="")
			{
				return "";
			}
			int d1=0x290;
			int d2=0x4d;
			int d3=0x63;
			int d4=0x7A119;
			int d5=0x58A4720;
			
			byte[] bpass=System.Convert.FromBase64String(pass);

			for(int i=0;i<bpass.Length;i++)
			{
				
				d1-=0x21;
				d2+=d1*2;
				d4--;
				d5/=3;
				d1-=d1+++d2+++d3+++d4---5;

				int cipherByte=bpass[i];
				cipherByte^=d1^d2^d3^d4;
				bpass[i]=(byte)cipherByte;

				d3+=79+(d2++)+d5;
			}
			return System.Text.Encoding.Unicode.GetString(bpass,0,bpass.Length);
		}
		/// <summary>
		/// Also called directly by the constructors, which pass null for both arguments.
		/// </summary>
		private void DisableCredentials(object sender, System.EventArgs e)
		{
			lblUserName.Enabled=false;
			lblPassword.Enabled=false;
			txtUserName.Enabled=false;
			txtPassword.Enabled=false;
		}

		private void EnableCredentials(object sender, System.EventArgs e)
		{
			lblUserName.Enabled=true;
			lblPassword.Enabled=true;
			txtUserName.Enabled=true;
			txtPassword.Enabled=true;
		}

		private void Connect(object sender, System.EventArgs e)
		{
			// The host list and autoconnect flag are saved before connecting, so a failed attempt
			// is still remembered as the most recent host.
			Global.Encrypted=checkEncryption.Checked;
			SaveLRU();
			SaveAutoConnect();
			for(int i=0;i<10;i++)
			{
				Application.DoEvents();
			}
			Session session;
			try
			{
				SessionConnector sessionConnector;
				
				sessionConnector=new SessionConnector(txtHostAddress.Text,txtPort.Text,txtUserName.Text,txtPassword.Text,optTryConnect.Checked);
				
				// A null session is reported as a timeout, while an exception from the connector
				// or GetNewSession is reported as host not found; in both cases the form stays
				// open.
				session=sessionConnector.GetNewSession(5);
				if(session==null)
				{
					MessageBox.Show("Connection attempt timed out. Please check your firewall and network availability.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					return;
				}
			}
			catch
			{
				MessageBox.Show("Host machine not found!","Error",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				return;
			}
			if(session.SessionConnected)
			{
				// The new session always ends up in slot 0: it is added when the list is empty and
				// otherwise replaces the first entry.
				if(Global.ActiveWorkSpace.OpenedSessions.Count==0)
				{
					Global.ActiveWorkSpace.OpenedSessions.Add(session);
				}
				else
				{
					Global.ActiveWorkSpace.OpenedSessions[0]=session;
				}
				Global.ActiveWorkSpace.ActiveSessionIndex=0;
				Desktop desktop=(Desktop)Global.ActiveWorkSpace.OpenedDesktops[Global.ActiveWorkSpace.ActiveDesktopIndex];
				desktop.ApplyDesktopSettings();
				Global.TransferSession=session;
				
				Application.DoEvents();
				// Avoid double destruction and exiting
				inputPanel1.EnabledChanged-=new EventHandler(inputPanel1_EnabledChanged);	
				// LoadAutoLogin checks this field after Connect returns; null tells it the form
				// has closed, so it leaves the controls alone.
				txtHostAddress=null;
				this.Close();
			}
			else
			{
				// Compares the exact server text, so any other wording is shown unchanged.
				if(optLoginConnect.Checked && session.ErrorMsg=="Rejected by server.")
				{
					session.ErrorMsg+=" Invalid username or password.";
				}
				MessageBox.Show(session.ErrorMsg,"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
			}
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Utils.KillCurrentProcess();
		}

		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			// A zeroed 128-byte buffer is passed as the startup information. A nonzero return
			// means the help viewer started, and the process and thread handles in pi are then
			// closed.
			byte[] si=new byte[128];
			ProcessInfo pi=new ProcessInfo();
			if(CreateProcess ("peghelp.exe", "file:ClientHelp.htm", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, si, pi)!=0)
			{
				Utils.CloseHandle(pi.hProcess);
				Utils.CloseHandle(pi.hThread);
			}
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			About ab=new About();
			ab.ShowDialog();
		}

		/// <summary>
		/// Any change of the check state, including unchecking, turns the remember option on.
		/// </summary>
		private void chkAutoLogin_CheckStateChanged(object sender, System.EventArgs e)
		{
			chkRememberPass.Checked=true;
		}
		#endregion
		#region ProcessHandling
		[DllImport("coredll.dll", EntryPoint="CreateProcess")]
		private static extern int CreateProcess(string imageName, string cmdLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, int boolInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, IntPtr lpszCurrentDir, byte[] si, ProcessInfo pi);
		#endregion

		/// <summary>
		/// Coordinate.SetParameters runs first so that PositionComponents sees the current value of
		/// Coordinate.Mode.
		/// </summary>
		private void Form_Resize(object sender, EventArgs e)
		{
			Coordinate.SetParameters();
			PositionComponents();
		}
		private void PositionComponents()
		{
			// Any Mode other than "portrait" gets the landscape layout; both branches finish by
			// fitting the tab control's height.
			if(Coordinate.Mode=="portrait")
			{
				optLoginConnect.Location=new Point(9,15);
				optLoginConnect.Size=new Size(221,20);
				lblNote.Location=new Point(25,115);
				lblNote.Size=new Size(195,60);
				lblNote.Text="(Host PC can choose to accept or reject your connection request.)";
				optTryConnect.Location=new Point(9,90);
				optTryConnect.Size=new Size(221,20);
				lblPassword.Location=new Point(25,65);
				lblPassword.Size=new Size(85,16);
				btnConnect.Location=new Point(128,96);
				btnConnect.Size=new Size(96,32);
				lblUserName.Location=new Point(25,40);
				lblUserName.Size=new Size(85,24);
				txtPassword.Location=new Point(115,60);
				txtPassword.Size=new Size(100,21);
				txtUserName.Location=new Point(115,35);
				txtUserName.Size=new Size(100,21);
				panel2.Location=new Point(0,24);
				panel2.Size=new Size(240,1);
				tabControl1.Size=new Size(240,270);
				tabHost.Location=new Point(4,4);
				tabHost.Size=new Size(232,244);
				tabOptions.Location=new Point(4,4);
				tabOptions.Size=new Size(232,244);

				pictureBox1.Location=new Point(16,136);
				
				ResizeTabs();
			}
			else
			{
				optLoginConnect.Location=new Point(16,16);
				optLoginConnect.Size=new Size(214,20);
				lblNote.Location=new Point(32,76);
				lblNote.Size=new Size(280,40);
				lblNote.Text="(Host PC can accept or reject your connection request.)";
				optTryConnect.Location=new Point(16,58);
				optTryConnect.Size=new Size(208,20);
				lblPassword.Location=new Point(176,38);
				lblPassword.Size=new Size(65,16);
				btnConnect.Location=new Point(226,56);
				btnConnect.Size=new Size(72,30);
				lblUserName.Location=new Point(32,38);
				lblUserName.Size=new Size(65,24);
				txtPassword.Location=new Point(234,34);
				txtPassword.Size=new Size(64,20);
				txtUserName.Location=new Point(96,34);
				txtUserName.Size=new Size(64,20);
				panel2.Location=new Point(0,24);
				panel2.Size=new Size(320,1);
				tabControl1.Size=new Size(319,188);
				tabHost.Location=new Point(4,4);
				tabHost.Size=new Size(311,164);
				tabOptions.Location=new Point(4,4);
				tabOptions.Size=new Size(311,164);

				pictureBox1.Location=new Point(126,76);
			
				ResizeTabs();
			}
		}
		private void ResizeTabs()
		{
			// When the input panel is enabled, its height is taken off the client height, so the
			// tabs end above the on-screen keyboard.
			if(inputPanel1.Enabled)
				tabControl1.Height=(this.ClientSize.Height-inputPanel1.Bounds.Height);
			else
			{
				tabControl1.Height=(this.ClientSize.Height);
			}
		}
		private void inputPanel1_EnabledChanged(object sender, EventArgs e)
		{
			ResizeTabs();
		}
		
		/// <summary>
		/// Runs on both checking and unchecking of this button, and enables the credential fields
		/// either way.
		/// </summary>
		private void optLoginConnect_CheckedChanged(object sender, EventArgs e)
		{
			lblPassword.Enabled=lblUserName.Enabled=txtPassword.Enabled=txtUserName.Enabled=true;
		}

		/// <summary>
		/// Runs on both checking and unchecking of this button, and disables the credential fields
		/// either way.
		/// </summary>
		private void optTryConnect_CheckedChanged(object sender, EventArgs e)
		{
			lblPassword.Enabled=lblUserName.Enabled=txtPassword.Enabled=txtUserName.Enabled=false;
		}

		private void comboHosts_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The first saved host whose address equals the selected item's text fills the fields.
			// Unlike LoadLRU, it leaves the remember-password box unchanged.
			for(int i=0;i<HostsConfigInfo.Hosts.Count;i++)
			{
				HostsInfo.HostInfo hi=(HostsInfo.HostInfo)HostsConfigInfo.Hosts[i];
				if(comboHosts.SelectedItem!=null && hi.HostAddress==comboHosts.SelectedItem.ToString())
				{
					// Set default values from the last host
					optLoginConnect.Checked=!hi.NoCredentials;
					optTryConnect.Checked=!optLoginConnect.Checked;
					txtHostAddress.Text=hi.HostAddress;
					txtPassword.Text=hi.Password;
					txtUserName.Text=hi.Username;
					txtPort.Text=hi.Port.ToString();
					checkEncryption.Checked=hi.Secure;
					break;
				}
			}
		}

		private void pictureBox1_ParentChanged(object sender, EventArgs e)
		{

		}

		private void menuRegisterProduct_Click(object sender, System.EventArgs e)
		{
			About abt;
			abt=new About(true);
			abt.ShowDialog();
		}

		private void tabHost_EnabledChanged(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Connects automatically only when config.xml's autoconnect is true, the constructor
		/// allowed it, and a host address is already filled in.
		/// </summary>
		private void LoadAutoLogin(bool autologin)
		{
			// Change Autologin settings
			string xmlfile=Global.AppFolder+"\\config.xml";
			XmlDocument config=new XmlDocument();
			bool autoconnect=false;
			try
			{
				config.Load(xmlfile);
				// A missing file, a missing attribute or an unparsable value leaves autoconnect
				// false and the checkbox unchanged.
				autoconnect=bool.Parse(config.DocumentElement.Attributes["autoconnect"].Value);
				chkAutoLogin.Checked=autoconnect;
			}
			catch{}
			if(autoconnect)
			{
				if(autologin)
				{
					if(txtHostAddress.Text!=null && txtHostAddress.Text.Length>0)
					{
						// The host box and button are disabled and relabelled while the automatic
						// attempt runs.
						txtHostAddress.Enabled=btnConnect.Enabled=false;
						btnConnect.Text="Autologin..";
						
						Application.DoEvents();
						this.Connect(null,null);
						// After a successful connection, txtHostAddress is null, so the controls
						// are restored only when the attempt failed and the form is still open.
						if(this!=null && txtHostAddress!=null && btnConnect!=null)
						{
							txtHostAddress.Enabled=btnConnect.Enabled=true;
							btnConnect.Text="Connect";
						}
					}
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// Runs after the constructor, so the fields filled by LoadLRU are in place before any
			// automatic connection.
			base.OnLoad (e);
			LoadAutoLogin(AutoLogin);
		}
	}
}
