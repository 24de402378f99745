/*
 * A navigation area built from an XML component config and a parent device, labelled "Tablet" on a
 * pale goldenrod background.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client.UI
{
	public class TabletArea:NavArea
	{
		public TabletArea(XmlNode compConfig, Device parentDevice): base(compConfig, parentDevice)
		{
			this.Text="Tablet";
			this.BackColor=Color.PaleGoldenrod;
		}
	}
}
