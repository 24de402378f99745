using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;
using PPCTablet.Client.UI;

namespace PPCTablet.Client
{
	/// <summary>
	/// One full-screen desktop of the loaded profile, with the devices its node holds. Its
	/// HardwareKeys nodes map the device's hardware buttons to key strings.
	/// </summary>
	public class Desktop : System.Windows.Forms.Form
	{
		public XmlNode DesktopConfig;
		public UserWorkSpace ParentWorkSpace;
		public int DesktopIndex;
		public ArrayList Devices;
		public string Description;
		// Hardware button keycode to the Keyboard that sends its key string.
		public Hashtable HardwareButtons;

		private MainMenu mainMenu1;
		private MenuItem mnuSettings;
		private MenuItem mnuExit;

		public Desktop(XmlNode desktopConfig, UserWorkSpace parentWorkSpace, int desktopIndex)
		{
			this.Visible = false;
			DesktopConfig = desktopConfig;
			ParentWorkSpace = parentWorkSpace;
			DesktopIndex = desktopIndex;
			Devices = new ArrayList();
			HardwareButtons = new Hashtable();
			Description = DesktopConfig.Attributes["description"].Value;

			InitializeComponent();
			foreach (XmlNode device in DesktopConfig.ChildNodes)
				LoadDevice(device);
		}

		private void LoadDevice(XmlNode deviceConfig)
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
					Devices.Add(new Devices.ScrollBar(deviceConfig, this));
					break;
				case "FeedbackDisplay":
					Devices.Add(new FeedbackDisplay(deviceConfig, this));
					break;
				case "RemoteFileSystemBrowser":
					Devices.Add(new Device(deviceConfig, this));
					break;
				case "HardwareKeys":
					HardwareButtons[Convert.ToInt32(deviceConfig.Attributes["keycode"].Value)] = new Keyboard(deviceConfig, this);
					ParentWorkSpace.UsesHardwareButtons = true;
					break;
				default:
					throw new ApplicationException("Device type " + type + " is not supported.\nPlease modify your configuration file.");
			}
		}

		/// <summary>
		/// Puts this desktop in force on the active session: its feedback areas are the ones the
		/// session's feedback thread repaints, and its tablet and touchpad options reach the host.
		/// </summary>
		public void ApplyDesktopSettings()
		{
			UserWorkSpace workSpace = ParentWorkSpace;
			Session session = (Session)workSpace.OpenedSessions[workSpace.ActiveSessionIndex];
			session.StopFeedback();
			workSpace.FeedbackAreas.Clear();
			foreach (Device device in Devices)
			{
				// A feedback device whose area was deleted in the designer has nothing to repaint.
				if (device is FeedbackDisplay && ((FeedbackDisplay)device).thisArea != null)
					workSpace.FeedbackAreas.Add(device);
				NavArea area = device is Tablet ? (NavArea)((Tablet)device).thisArea : device is Touchpad ? ((Touchpad)device).thisArea : null;
				if (area != null)
					area.SetOptions(area.XSensitivity, area.YSensitivity, area.Rotation);
			}
			if (workSpace.FeedbackAreas.Count > 0)
				session.StartFeedback();
		}

		/// <summary>
		/// A mapped hardware button sends its key string as a key button does.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			Keyboard keyboard = (Keyboard)HardwareButtons[e.KeyValue];
			if (keyboard != null)
			{
				keyboard.Process(keyboard.DeviceConfig.Attributes["mappedValue"].Value, ControlState.ServerKeyDown);
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new MainMenu();
			this.mnuSettings = new MenuItem();
			this.mnuExit = new MenuItem();
			this.mainMenu1.MenuItems.Add(this.mnuSettings);
			this.mainMenu1.MenuItems.Add(this.mnuExit);
			this.mnuSettings.Text = "Settings";
			this.mnuSettings.Click += new EventHandler(this.mnuSettings_Click);
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new EventHandler(this.mnuExit_Click);

			this.BackColor = Color.White;
			this.ControlBox = false;
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Text = Description;
			this.WindowState = FormWindowState.Maximized;
		}

		private void mnuSettings_Click(object sender, EventArgs e)
		{
			Settings settings = new Settings();
			settings.ShowDialog();
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			Utils.KillCurrentProcess();
		}
	}
}
