using System;
using System.Drawing;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// A tap shows the desktop whose number is the mapped value.
	/// </summary>
	public class DesktopButton : Button
	{
		public DesktopButton(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			this.Click += new EventHandler(DesktopButton_Click);
			TextColor = Color.Black;
			ButtonColor = Color.LightGreen;
		}

		void DesktopButton_Click(object sender, EventArgs e)
		{
			((DesktopSwitch)ParentDevice).Process(MappedValue);
		}
	}
}
