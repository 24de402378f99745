/*
 * A navigation area built from an XML component config and a parent device, labelled "Touchpad" on
 * a pale goldenrod background.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client.UI
{
	public class TouchpadArea:NavArea
	{
		public TouchpadArea(XmlNode compConfig, Device parentDevice): base(compConfig, parentDevice)
		{
			this.Text="Touchpad";
			this.BackColor=Color.PaleGoldenrod;
		}
				
	}
}
