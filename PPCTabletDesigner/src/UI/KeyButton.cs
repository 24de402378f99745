/*
 * A button drawn in light blue with black text; the colours are set after Button's constructor
 * runs, so they replace its PeachPuff default.
 */
using System.Xml;
using System.Drawing;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class KeyButton : Button
    {
        public KeyButton(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            TextColor = Color.Black;
            ButtonColor = Color.LightBlue;
        }
    }
}
