/*
 * A navigation area in light steel blue with an empty caption, so its paint shows only the gray
 * outline.
 */
using System.Xml;
using System.Drawing;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class ScrollbarArea : NavArea
    {
        public ScrollbarArea(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            this.Text = "";
            this.BackColor = Color.LightSteelBlue;
        }
    }
}
