/*
 * A touchpad lock button created from its XML component config and parent device, shown with black
 * text on a khaki face.
 */
using System.Drawing;
using System.Windows.Forms;

using System.Xml;
using PPCTablet.Client.Devices;

using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client.UI
{
	public class TouchpadButtonLock:Button
	{
		public TouchpadButtonLock(XmlNode compConfig, Device parentDevice):base(compConfig, parentDevice)
		{
			this.TextColor=Color.Black;
			this.ButtonColor=Color.Khaki;
		}
	}	
}
