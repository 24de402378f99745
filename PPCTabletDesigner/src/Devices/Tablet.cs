/*
 * A device kind that loads and edits its components exactly as the base Device does.
 */
using System.Xml;

namespace PPCTablet.Client.Devices
{
    public class Tablet : Device
    {
        public Tablet(XmlNode deviceConfig, Desktop parentDesktop)
            : base(deviceConfig, parentDesktop)
        {
        }
    }
}
