/*
 * The desktop switch button takes all of its loading, drawing and editing from Button.
 */
using System.Xml;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class DesktopButton : Button
    {
        public DesktopButton(XmlNode compConfig, Device parentDevice) 
            : base(compConfig, parentDevice)
        {
        }
    }
}
