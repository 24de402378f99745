/*
 * Provides one editable desktop page of a tablet-layout profile. The page is backed by an XML
 * element whose attributes hold the description and grid settings and whose child device nodes are
 * turned into Device objects. Menu handlers create, select, edit and delete components by finding
 * or creating the matching device node and handing the new component to the shared selection
 * handle, which the edit dialogs then work from. Every change to the XML sets
 * Global.IsProfileDirty so that later save prompts know there is unsaved work. Hardware-key
 * mappings are kept as extra device nodes of type HardwareKeys that are never loaded as devices.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using PPCTablet.Client.UI;
using PPCTablet.Client.Devices;
using PPCTablet.Client.HWKeys;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
	public class Desktop : System.Windows.Forms.Form
	{
		/// <summary>
		/// XML element for this desktop; its attributes and child device nodes are both read at
		/// load time and rewritten in place by the editing methods.
		/// </summary>
		public XmlNode DesktopConfig;
		public UserWorkSpace ParentWorkSpace;
		/// <summary>
		/// Position of this desktop in the workspace's OpenedDesktops list; Delete renumbers it so
		/// that it stays equal to the list position.
		/// </summary>
		public int DesktopIndex;
		/// <summary>
		/// Device objects in the order their nodes appear in DesktopConfig; FindDevice returns the
		/// first one whose type matches.
		/// </summary>
		public ArrayList Devices;
		public string Description;
		/// <summary>
		/// Selection handle shared by the page: Visible means a component is selected,
		/// MappedControl is that component, and GridX, GridY and SnappedToGrid hold the grid
		/// settings.
		/// </summary>
		public Handle ControlHandle;

		private System.Windows.Forms.MainMenu mainMenu1;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem mnuProfile;
		private System.Windows.Forms.MenuItem mnuNewProfile;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuSaveAs;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuDesktop;
		private System.Windows.Forms.MenuItem mnuNewDesktop;
		private System.Windows.Forms.MenuItem mnuComponent;
		private System.Windows.Forms.MenuItem mnuAddKeyButton;
		private System.Windows.Forms.MenuItem mnuAddTouchpadButton;
		private System.Windows.Forms.MenuItem mnuAddTouchpadButtonLock;
		private System.Windows.Forms.MenuItem mnuAddTouchpadArea;
		private System.Windows.Forms.MenuItem mnuAddTabletButton;
		private System.Windows.Forms.MenuItem mnuAddTabletArea;
		private System.Windows.Forms.MenuItem mnuAddDesktopButton;
		private System.Windows.Forms.MenuItem mnuEditComponent;
		private System.Windows.Forms.MenuItem mnuEditDesktop;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuSwitchProfile;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuDeleteDesktop;
		private System.Windows.Forms.MenuItem mnuDeleteComponent;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuSwitchDesktop;
		private System.Windows.Forms.MenuItem mnuConfigHardwareButtons;
		private System.Windows.Forms.MenuItem mnuAddScrollArea;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem7;

		private Pen GridPen;
		private System.Windows.Forms.MenuItem mnuFileSystem;
		private System.Windows.Forms.MenuItem mnuDisplayFeedback;
		/// <summary>
		/// Cached grid image, sized to the form when it is built and painted as the whole
		/// background.
		/// </summary>
		private Bitmap bmpBackground;

		/// <summary>
		/// Windows CE process launch, used only by the help menu; a nonzero return means the
		/// process started.
		/// </summary>
		[DllImport( "CoreDll.DLL" )]
		private static extern int CreateProcess(
			string imageName,
			string cmdLine,
			IntPtr	lpProcessAttributes,
			IntPtr	lpThreadAttributes,
			int			boolInheritHandles,
			int			dwCreationFlags,
			IntPtr	lpEnvironment,
			IntPtr	lpszCurrentDir,
			byte[]	si,
			ProcessInfo pi);

		public Desktop(XmlNode desktopConfig, UserWorkSpace parentWorkSpace, int desktopIndex)
		{
			this.Visible = false;
			this.DesktopConfig = desktopConfig;
			this.ParentWorkSpace = parentWorkSpace;
			this.DesktopIndex = desktopIndex;
			this.Devices = new ArrayList();

			// Gets the properties defined in the desktop configuration
			XmlAttributeCollection properties = DesktopConfig.Attributes;
			this.Description = properties["description"].Value;
			// Devices are loaded before InitializeComponent, so each device is constructed while
			// the menu and the selection handle do not exist yet.
			DrawDesktopOutline();
			LoadDevices();

			InitializeComponent();
			ControlHandle = new Handle();
			ControlHandle.Visible = false;
			this.Controls.Add(ControlHandle);
			// The grid values must be set before UpdateBackgroundGrid runs, because that method
			// steps its lines by them.
			ControlHandle.GridX = Convert.ToInt32(properties["gridX"].Value);
			ControlHandle.GridY = Convert.ToInt32(properties["gridY"].Value);
			ControlHandle.SnappedToGrid = Convert.ToBoolean(properties["snappedToGrid"].Value);

			GridPen = new Pen(Color.Gainsboro);
			bmpBackground = new Bitmap(Width, Height);
			UpdateBackgroundGrid();

			// With no profile selector, the exit item is relabelled and switching is disabled,
			// since mnuSwitchProfile_Click uses Global.ProfileSelector directly.
			if (Global.ProfileSelector == null)  // We're running on the device
			{
				mnuExit.Text = "Execute This Profile";
				mnuSwitchProfile.Enabled = false;
			}
		}

		public void LoadDevices()
		{
			XmlNodeList devices = DesktopConfig.ChildNodes;
			foreach (XmlNode device in devices)
			{
				LoadDevice(device);
			}
		}

		/// <summary>
		/// Creates the Device that matches the node's type attribute, appends it to Devices and
		/// returns it by reading the last list entry. HardwareKeys nodes return null and are not
		/// added, and any unknown type throws, which aborts loading the whole desktop.
		/// </summary>
		private Device LoadDevice(XmlNode deviceConfig)
		{
			string type = deviceConfig.Attributes["type"].Value;

			switch (type)
			{
				case "Keyboard": 
					Devices.Add(new Keyboard(deviceConfig, this));
					break;
				case "Touchpad":
					Devices.Add(new Touchpad(deviceConfig, this));
					break;
				case "Tablet":
					Devices.Add(new Tablet(deviceConfig, this));
					break;
				case "DesktopSwitch":
					Devices.Add(new DesktopSwitch(deviceConfig, this));
					break;
				case "Scrollbar":
					// Scrollbar, file browser and feedback nodes have no subclass of their own and
					// load as the base Device.
					Devices.Add(new Device(deviceConfig, this));
					break;
				case "RemoteFileSystemBrowser":
					Devices.Add(new Device(deviceConfig, this));
					break;
				case "FeedbackDisplay":
					Devices.Add(new Device(deviceConfig, this));
					break;
				case "HardwareKeys":
					return null;
				default:
					string errorMsg = "Device type " + type + " is not supported.\nPlease modify your configuration file.";
					throw new System.ApplicationException(errorMsg);
			}

			return (Device) Devices[Devices.Count - 1];
		}

		public void DrawDesktopOutline()
		{
		}
		#region "Set Properties Function"
		/// <summary>
		/// Updates the live values and mirrors each one into the matching XML attribute as text, so
		/// the saved profile matches what is on screen. It does not redraw the grid;
		/// mnuEditDesktop_Click calls UpdateBackgroundGrid after its dialog closes.
		/// </summary>
		public void SetProperties(string description, int gridX, int gridY, bool snappedToGrid)
		{
			this.Description = description;
			this.ControlHandle.GridX = gridX;
			this.ControlHandle.GridY = gridY;
			this.ControlHandle.SnappedToGrid = snappedToGrid;

			XmlAttributeCollection properties = DesktopConfig.Attributes;
			properties["description"].Value = description;
			properties["gridX"].Value = gridX.ToString();
			properties["gridY"].Value = gridY.ToString();
			properties["snappedToGrid"].Value = snappedToGrid.ToString();

			Global.IsProfileDirty = true;
		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The grid's bitmap and pen go with the desktop.
			if (disposing)
			{
				bmpBackground.Dispose();
				GridPen.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Fills the bitmap and draws lines every GridY pixels down and every GridX pixels across.
		/// For example, a width of 240 with GridX 20 gives vertical lines at x = 0, 20, …, 220.
		/// </summary>
		private void UpdateBackgroundGrid()
		{
			Graphics graphics = Graphics.FromImage(bmpBackground);
			int w = Width;
			int h = Height;
			using (SolidBrush brush = new SolidBrush(Color.WhiteSmoke))
				graphics.FillRectangle(brush, new Rectangle(0, 0, 
					bmpBackground.Width, bmpBackground.Height));

			for (int y = 0; y < h; y = y + ControlHandle.GridY)
				graphics.DrawLine(GridPen, 0, y, w, y);

			for (int x = 0; x < w; x = x + ControlHandle.GridX)
				graphics.DrawLine(GridPen, x, 0, x, h);
			graphics.Dispose();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		/// <summary>
		/// The base background fill is not called, so the cached grid bitmap alone forms the
		/// background.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.DrawImage(bmpBackground, 0, 0);
		}
	
		private void InitializeComponent()
		{
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuProfile = new System.Windows.Forms.MenuItem();
			this.mnuNewProfile = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuSwitchProfile = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.mnuDesktop = new System.Windows.Forms.MenuItem();
			this.mnuNewDesktop = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.mnuEditDesktop = new System.Windows.Forms.MenuItem();
			this.mnuSwitchDesktop = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuDeleteDesktop = new System.Windows.Forms.MenuItem();
			this.mnuComponent = new System.Windows.Forms.MenuItem();
			this.mnuAddKeyButton = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuAddTouchpadButton = new System.Windows.Forms.MenuItem();
			this.mnuAddTouchpadButtonLock = new System.Windows.Forms.MenuItem();
			this.mnuAddTouchpadArea = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuAddTabletButton = new System.Windows.Forms.MenuItem();
			this.mnuAddTabletArea = new System.Windows.Forms.MenuItem();
			this.mnuAddScrollArea = new System.Windows.Forms.MenuItem();
			this.mnuAddDesktopButton = new System.Windows.Forms.MenuItem();
			this.mnuConfigHardwareButtons = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuEditComponent = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.mnuDeleteComponent = new System.Windows.Forms.MenuItem();
			this.mnuFileSystem = new System.Windows.Forms.MenuItem();
			this.mnuDisplayFeedback = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuProfile);
			this.mainMenu1.MenuItems.Add(this.mnuDesktop);
			this.mainMenu1.MenuItems.Add(this.mnuComponent);
			// 
			// mnuProfile
			// 
			this.mnuProfile.MenuItems.Add(this.mnuNewProfile);
			this.mnuProfile.MenuItems.Add(this.menuItem2);
			this.mnuProfile.MenuItems.Add(this.mnuSave);
			this.mnuProfile.MenuItems.Add(this.mnuSaveAs);
			this.mnuProfile.MenuItems.Add(this.menuItem1);
			this.mnuProfile.MenuItems.Add(this.mnuSwitchProfile);
			this.mnuProfile.MenuItems.Add(this.mnuExit);
			this.mnuProfile.MenuItems.Add(this.menuItem7);
			this.mnuProfile.MenuItems.Add(this.mnuHelp);
			this.mnuProfile.MenuItems.Add(this.mnuAbout);
			this.mnuProfile.Text = "Profile";
			// 
			// mnuNewProfile
			// 
			this.mnuNewProfile.Text = "Create New Profile";
			this.mnuNewProfile.Click += new System.EventHandler(this.mnuNewProfile_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// mnuSave
			// 
			this.mnuSave.Text = "Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// mnuSaveAs
			// 
			this.mnuSaveAs.Text = "Save As...";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mnuSwitchProfile
			// 
			this.mnuSwitchProfile.Text = "Switch To Profile...";
			this.mnuSwitchProfile.Click += new System.EventHandler(this.mnuSwitchProfile_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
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
			// mnuDesktop
			// 
			this.mnuDesktop.MenuItems.Add(this.mnuNewDesktop);
			this.mnuDesktop.MenuItems.Add(this.menuItem21);
			this.mnuDesktop.MenuItems.Add(this.mnuEditDesktop);
			this.mnuDesktop.MenuItems.Add(this.mnuSwitchDesktop);
			this.mnuDesktop.MenuItems.Add(this.menuItem3);
			this.mnuDesktop.MenuItems.Add(this.mnuDeleteDesktop);
			this.mnuDesktop.Text = "Desktop";
			// 
			// mnuNewDesktop
			// 
			this.mnuNewDesktop.Text = "Add New Desktop";
			this.mnuNewDesktop.Click += new System.EventHandler(this.mnuNewDesktop_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Text = "-";
			// 
			// mnuEditDesktop
			// 
			this.mnuEditDesktop.Text = "Edit Properties";
			this.mnuEditDesktop.Click += new System.EventHandler(this.mnuEditDesktop_Click);
			// 
			// mnuSwitchDesktop
			// 
			this.mnuSwitchDesktop.Text = "Switch To Desktop...";
			this.mnuSwitchDesktop.Click += new System.EventHandler(this.mnuSwitchDesktop_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// mnuDeleteDesktop
			// 
			this.mnuDeleteDesktop.Text = "Delete This Desktop";
			this.mnuDeleteDesktop.Click += new System.EventHandler(this.mnuDeleteDesktop_Click);
			// 
			// mnuComponent
			// 
			this.mnuComponent.MenuItems.Add(this.mnuFileSystem);
			this.mnuComponent.MenuItems.Add(this.mnuDisplayFeedback);
			this.mnuComponent.MenuItems.Add(this.mnuAddKeyButton);
			this.mnuComponent.MenuItems.Add(this.menuItem6);
			this.mnuComponent.MenuItems.Add(this.menuItem8);
			this.mnuComponent.MenuItems.Add(this.mnuAddScrollArea);
			this.mnuComponent.MenuItems.Add(this.mnuAddDesktopButton);
			this.mnuComponent.MenuItems.Add(this.mnuConfigHardwareButtons);
			this.mnuComponent.MenuItems.Add(this.menuItem5);
			this.mnuComponent.MenuItems.Add(this.mnuEditComponent);
			this.mnuComponent.MenuItems.Add(this.menuItem19);
			this.mnuComponent.MenuItems.Add(this.mnuDeleteComponent);
			this.mnuComponent.Text = "Component";
			// 
			// mnuAddKeyButton
			// 
			this.mnuAddKeyButton.Text = "Add Key Button";
			this.mnuAddKeyButton.Click += new System.EventHandler(this.mnuAddKeyButton_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.MenuItems.Add(this.mnuAddTouchpadButton);
			this.menuItem6.MenuItems.Add(this.mnuAddTouchpadButtonLock);
			this.menuItem6.MenuItems.Add(this.mnuAddTouchpadArea);
			this.menuItem6.Text = "Add Touchpad...";
			// 
			// mnuAddTouchpadButton
			// 
			this.mnuAddTouchpadButton.Text = "Touchpad Button";
			this.mnuAddTouchpadButton.Click += new System.EventHandler(this.mnuAddTouchpadButton_Click);
			// 
			// mnuAddTouchpadButtonLock
			// 
			this.mnuAddTouchpadButtonLock.Text = "Touchpad Button Lock";
			this.mnuAddTouchpadButtonLock.Click += new System.EventHandler(this.mnuAddTouchpadButtonLock_Click);
			// 
			// mnuAddTouchpadArea
			// 
			this.mnuAddTouchpadArea.Text = "Touchpad Motion Area";
			this.mnuAddTouchpadArea.Click += new System.EventHandler(this.mnuAddTouchpadArea_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.MenuItems.Add(this.mnuAddTabletButton);
			this.menuItem8.MenuItems.Add(this.mnuAddTabletArea);
			this.menuItem8.Text = "Add Tablet...";
			// 
			// mnuAddTabletButton
			// 
			this.mnuAddTabletButton.Text = "Tablet Button";
			this.mnuAddTabletButton.Click += new System.EventHandler(this.mnuAddTabletButton_Click);
			// 
			// mnuAddTabletArea
			// 
			this.mnuAddTabletArea.Text = "Tablet Motion Area";
			this.mnuAddTabletArea.Click += new System.EventHandler(this.mnuAddTabletArea_Click);
			// 
			// mnuAddScrollArea
			// 
			this.mnuAddScrollArea.Text = "Add Scrollbar";
			this.mnuAddScrollArea.Click += new System.EventHandler(this.mnuAddScrollArea_Click);
			// 
			// mnuAddDesktopButton
			// 
			this.mnuAddDesktopButton.Text = "Add Desktop Switch";
			this.mnuAddDesktopButton.Click += new System.EventHandler(this.mnuAddDesktopButton_Click);
			// 
			// mnuConfigHardwareButtons
			// 
			this.mnuConfigHardwareButtons.Text = "Configure Hardware Buttons";
			this.mnuConfigHardwareButtons.Click += new System.EventHandler(this.mnuConfigHardwareButtons_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// mnuEditComponent
			// 
			this.mnuEditComponent.Text = "Edit Properties";
			this.mnuEditComponent.Click += new System.EventHandler(this.mnuEditComponent_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Text = "-";
			// 
			// mnuDeleteComponent
			// 
			this.mnuDeleteComponent.Text = "Delete This Component";
			this.mnuDeleteComponent.Click += new System.EventHandler(this.mnuDeleteComponent_Click);
			// 
			// mnuFileSystem
			// 
			this.mnuFileSystem.Text = "Add File System Browser";
			this.mnuFileSystem.Click += new System.EventHandler(this.mnuFileSystem_Click);
			// 
			// mnuDisplayFeedback
			// 
			this.mnuDisplayFeedback.Text = "Add Display Feedback Area";
			this.mnuDisplayFeedback.Click += new System.EventHandler(this.mnuDisplayFeedback_Click);
			// 
			// Desktop
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.ControlBox = false;
			this.Menu = this.mainMenu1;
			this.Text = "PPC Tablet";

		}
		#region "Menu Events"
		/// <summary>
		/// Gives the user the chance to save first, then releases the designer's running mutex
		/// before closing the form and ending the application.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			CheckIfProfileDirty();
			Utils.ReleaseMutex(Global.MutexDesignerRunning);
			this.Close();
			Application.Exit();
		}

		/// <summary>
		/// Called before leaving the current profile (exit, switch, new profile). Answering Yes
		/// saves under the current profile name, and answering No clears the dirty flag.
		/// </summary>
		private void CheckIfProfileDirty()
		{
			if (Global.IsProfileDirty)
			{
				DialogResult result = MessageBox.Show("Your changes have not been saved. Do you want to save now?", 
					"Changes Not Saved", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
					Global.ActiveWorkSpace.SaveProfile(Global.ActiveWorkSpace.ProfileName);
				// The following statement is necessary to avoid another checking when 
				// profile is swiched on passing
				else Global.IsProfileDirty = false;
			}
		}

		/// <summary>
		/// The dialog is modal, so the grid is redrawn only after it closes, using whatever grid
		/// settings it left on the handle.
		/// </summary>
		private void mnuEditDesktop_Click(object sender, System.EventArgs e)
		{
			EditDesktop editDesktop = new EditDesktop(false);
			editDesktop.ShowDialog();
			UpdateBackgroundGrid();
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			Global.ActiveWorkSpace.SaveProfile(Global.ActiveWorkSpace.ProfileName);
		}

		private void mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			// The name form is shown modelessly, so this handler returns at once and saves nothing
			// itself.
			ProfileName p = new ProfileName();
			p.Show();
		}

		private void mnuEditComponent_Click(object sender, System.EventArgs e)
		{
			ShowEditDialog(false);
		}

		private void mnuSwitchDesktop_Click(object sender, System.EventArgs e)
		{
			SwitchDesktop switchDesktop = new SwitchDesktop();
			switchDesktop.Show();		
		}

		private void mnuSwitchProfile_Click(object sender, System.EventArgs e)
		{
			CheckIfProfileDirty();
			// When coming inside, dynamically refresh the list of all the available profiles
			Global.ProfileSelector.PopulateProfileList();
			Global.ProfileSelector.Show();
			Hide();
		}

		/// <summary>
		/// Chooses the edit form from the XML element name of the selected component's
		/// configuration. Button variants share one form and the area kinds share another. A name
		/// not listed opens nothing, and the forms open modelessly.
		/// </summary>
		private void ShowEditDialog(bool IsAddingNewComponent)
		{
			// An invisible handle means nothing is selected.
			if (!ControlHandle.Visible)
			{
				MessageBox.Show("Please select a component first.");
				return;
			}

			string buttonType = ControlHandle.MappedControl.CompConfig.Name;
			switch(buttonType) 
			{
				case "keyButton": 
					EditKeyButton eKeyButton = new EditKeyButton(IsAddingNewComponent);
					eKeyButton.Show();
					break;
				case "desktopButton":
				case "tabletButton": 
				case "touchpadButton":
				case "touchpadButtonLock": // Different touchpad button is of the same UI
					EditButton eButton = new EditButton(IsAddingNewComponent);
					eButton.Show();
					break;
				case "touchpadArea":
				case "tabletArea":
				case "browserArea":
				case "feedbackArea":
					EditNavArea eNavArea = new EditNavArea(IsAddingNewComponent);
					eNavArea.Show();
					break;
				case "scrollbarArea":
					EditScrollbar eScrollbar = new EditScrollbar(IsAddingNewComponent);
					eScrollbar.Show();
					break;
			}
		}

		/// <summary>
		/// Gets the device of the given type, creating its XML node and Device when the desktop has
		/// none yet. The device then adds the component, which is brought to front, selected and
		/// opened in add mode. If AddComponent throws, its message is shown and nothing is
		/// selected, but a device created just before stays in the XML and Devices.
		/// </summary>
		private void AddComponentToDesktop(string deviceType, string compType)
		{
			Device device = FindDevice(deviceType);

			// If no devices has been added yet, create a new node for it
			if (device == null) 
				device = AddDevice(deviceType);

			Component c;
			try
			{
				c = device.AddComponent(compType);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			c.BringToFront();
			ControlHandle.MappedControl = c;
			ShowEditDialog(true);
		}

		/// <summary>
		/// Returns null when no loaded device has this type; HardwareKeys nodes never match because
		/// they are not in Devices.
		/// </summary>
		private Device FindDevice(string deviceType)
		{
			Device device = null;
			foreach (Device d in Devices)
			{
				if (d.DeviceConfig.Attributes["type"].Value == deviceType)
				{
					device = d;
					break;
				}
			}
			return device;
		}

		/// <summary>
		/// Stores a mapping for one hardware button. All HardwareKeys nodes are detached, the one
		/// whose keycode equals keyIndex plus StandardHardwareButtons.Button1 is dropped, the new
		/// node is appended, and the others are appended after it. The new entry therefore comes
		/// first among the hardware key nodes at the end of the desktop's children. For example,
		/// keyIndex 0 is stored with keycode equal to Button1's own value.
		/// </summary>
		public void AddHardwareKeyConfig(string mappedValue, int keyIndex)
		{
			ArrayList configTemp = new ArrayList();

			XmlDocument doc = DesktopConfig.OwnerDocument;
			foreach (XmlNode node in DesktopConfig)
				if (node.Attributes["type"].Value == "HardwareKeys") configTemp.Add(node);
			foreach (XmlNode node in configTemp)
				DesktopConfig.RemoveChild(node);

			for(int i = 0; i < configTemp.Count; i++)
			{
				XmlNode node = (XmlNode)configTemp[i];
				string keycode = node.Attributes["keycode"].Value;
				if (Int32.Parse(keycode) == keyIndex + (int)StandardHardwareButtons.Button1) 
					configTemp.RemoveAt(i);
			}

			// The keycode is written as the decimal text of the offset value, the same form that
			// the removal loop parses back.
			XmlNode element = doc.CreateElement("device");
			XmlAttribute type_attribute = doc.CreateAttribute("type");
			XmlAttribute map_attribute = doc.CreateAttribute("mappedValue");
			XmlAttribute keycode_attribute = doc.CreateAttribute("keycode");
			map_attribute.Value = mappedValue;
			keycode_attribute.Value = (keyIndex + (int)StandardHardwareButtons.Button1).ToString();
			type_attribute.Value = "HardwareKeys";
			element.Attributes.Append(type_attribute);
			element.Attributes.Append(map_attribute);
			element.Attributes.Append(keycode_attribute);

			DesktopConfig.AppendChild(element);

			for (int i = 0; i < configTemp.Count; i++)
			{
				XmlNode node = (XmlNode)configTemp[i];
				DesktopConfig.AppendChild(node);
			}

			Global.IsProfileDirty = true;
		}

		/// <summary>
		/// Same detach, filter and reattach pass as AddHardwareKeyConfig, but without adding a
		/// node, so the button ends up with no mapping on this desktop.
		/// </summary>
		public void RemoveHardwareKeyConfig(int keyIndex)
		{
			ArrayList configTemp = new ArrayList();

			foreach (XmlNode node in DesktopConfig)
				if (node.Attributes["type"].Value == "HardwareKeys") configTemp.Add(node);
			foreach (XmlNode node in configTemp)
				DesktopConfig.RemoveChild(node);

			for(int i = 0; i < configTemp.Count; i++)
			{
				XmlNode node = (XmlNode)configTemp[i];
				string keycode = node.Attributes["keycode"].Value;
				if (Int32.Parse(keycode) == keyIndex + (int)StandardHardwareButtons.Button1) 
					configTemp.RemoveAt(i);
			}

			for (int i = 0; i < configTemp.Count; i++)
			{
				XmlNode node = (XmlNode)configTemp[i];
				DesktopConfig.AppendChild(node);
			}

			Global.IsProfileDirty = true;
		}

		/// <summary>
		/// Appends a bare device node with only a type attribute and loads it through LoadDevice,
		/// so the new Device is also added to Devices and returned.
		/// </summary>
		private Device AddDevice(string deviceType)
		{
			XmlDocument doc = DesktopConfig.OwnerDocument;
			XmlNode newDevice = doc.CreateElement("device");
			XmlAttribute attr = doc.CreateAttribute("type");
			attr.Value = deviceType;
			newDevice.Attributes.Append(attr);
			DesktopConfig.AppendChild(newDevice);
			Global.IsProfileDirty = true;
			return LoadDevice(newDevice);
		}

		private void mnuAddKeyButton_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Keyboard", "keyButton");
		}

		private void mnuAddTouchpadButton_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Touchpad", "touchpadButton");
		}

		private void mnuAddTouchpadButtonLock_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Touchpad", "touchpadButtonLock");
		}

		private void mnuAddTouchpadArea_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Touchpad", "touchpadArea");
		}

		private void mnuAddTabletButton_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Tablet", "tabletButton");		
		}

		private void mnuAddTabletArea_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Tablet", "tabletArea");		
		}

		private void mnuAddDesktopButton_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("DesktopSwitch", "desktopButton");
		}

		/// <summary>
		/// Uses the same selection check as ShowEditDialog; deleting is left to the selected
		/// component's own Delete method.
		/// </summary>
		private void mnuDeleteComponent_Click(object sender, System.EventArgs e)
		{
			if (!ControlHandle.Visible)
			{
				MessageBox.Show("Please select a component first.");
				return;
			}

			DialogResult result = MessageBox.Show("Are you sure you want to delete this component?",
				"Confirm Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
			{
				ControlHandle.MappedControl.Delete();
			}
		}

		/// <summary>
		/// AddDesktop creates the new desktop, which is then shown while the current one is hidden.
		/// ActiveDesktopIndex is moved to it before the properties form opens in new-desktop mode.
		/// </summary>
		private void mnuNewDesktop_Click(object sender, System.EventArgs e)
		{
			UserWorkSpace userWorkSpace = Global.ActiveWorkSpace;
			// Add new desktop to user workspace (UI only)
			Desktop newDesktop = userWorkSpace.AddDesktop();
			newDesktop.Visible = true;
			// Inactivate the previos desktop
			Desktop currDesktop = (Desktop)userWorkSpace.OpenedDesktops[userWorkSpace.ActiveDesktopIndex];
			currDesktop.Visible = false;
			userWorkSpace.ActiveDesktopIndex = newDesktop.DesktopIndex;

			EditDesktop editDesktop = new EditDesktop(true);
			editDesktop.Show();
		}

		/// <summary>
		/// The single-desktop guard keeps OpenedDesktops from becoming empty, which Delete relies
		/// on when it shows entry 0.
		/// </summary>
		private void mnuDeleteDesktop_Click(object sender, System.EventArgs e)
		{
			// Do not allow deleting if this is the only desktop in the profile
			if (Global.ActiveWorkSpace.OpenedDesktops.Count == 1)
			{
				MessageBox.Show("This is the only desktop in the profile and cannot be deleted.");
				return;
			}
 
			DialogResult result = MessageBox.Show("Are you sure you want to delete this desktop and all its components?",
				"Confirm Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
			{
				Delete();
			}
		}

		/// <summary>
		/// Removes the XML node and the form from the workspace, then renumbers the remaining
		/// desktops so DesktopIndex matches list order. For example, deleting index 1 of three
		/// turns the former index 2 into 1. The first desktop then becomes active and this form
		/// closes.
		/// </summary>
		public void Delete()
		{
			DesktopConfig.ParentNode.RemoveChild(DesktopConfig);
			Global.IsProfileDirty = true;
			UserWorkSpace userWorkSpace = Global.ActiveWorkSpace;

			// Remove this desktop...
			userWorkSpace.OpenedDesktops.Remove(this);
			// and update the index
			for(int i = 0; i < userWorkSpace.OpenedDesktops.Count; ++i)
			{
				Desktop d = (Desktop)userWorkSpace.OpenedDesktops[i];
				d.DesktopIndex = i;
			}
			// Display the first desktop
			Desktop newDesktop = (Desktop)userWorkSpace.OpenedDesktops[0];
			newDesktop.Visible = true;
			userWorkSpace.ActiveDesktopIndex = 0;

			Close();
		}

		private void mnuNewProfile_Click(object sender, System.EventArgs e)
		{
			CheckIfProfileDirty();
			NewProfile newProfile = new NewProfile();
			newProfile.Show();
		}

		private void mnuHelp_Click(object sender, System.EventArgs e)
		{
			// The selection handle is hidden before the help viewer starts. The startup buffer is
			// passed zero-filled; a started viewer's handles are released.
			Global.GetActiveDesktop().ControlHandle.Visible = false;
			byte[] si = new byte[128];
			ProcessInfo pi = new ProcessInfo();
			// The help viewer is passed the help page as its command line, with default
			// attributes, no flags and no current directory.
			if (CreateProcess("peghelp.exe", @"file:DesignerHelp.htm", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, 
				si, pi) != 0)
			{
				Utils.CloseHandle(pi.hProcess);
				Utils.CloseHandle(pi.hThread);
			}
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			About aboutForm = new About();
			aboutForm.Show();
		}

		private void mnuConfigHardwareButtons_Click(object sender, System.EventArgs e)
		{
			// Modal, so the menu handler waits until hardware button editing is finished.
			EditHardwareButton ehb = new EditHardwareButton();
			ehb.ShowDialog();
		}

		private void mnuAddScrollArea_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("Scrollbar", "scrollbarArea");
		}



		/// <summary>
		/// Adds a browser area under a RemoteFileSystemBrowser device, which loads as a base
		/// Device.
		/// </summary>
		private void mnuFileSystem_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("RemoteFileSystemBrowser", "browserArea");
		}

		/// <summary>
		/// Adds a feedback area under a FeedbackDisplay device, which also loads as a base Device.
		/// </summary>
		private void mnuDisplayFeedback_Click(object sender, System.EventArgs e)
		{
			AddComponentToDesktop("FeedbackDisplay", "feedbackArea");
		}
		#endregion
	}
}
