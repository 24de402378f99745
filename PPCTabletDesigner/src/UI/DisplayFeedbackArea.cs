/*
 * A navigation area in pale goldenrod whose caption, Display Feedback Area, is drawn at its top
 * left by NavArea's paint.
 */
using System.Xml;
using System.Drawing;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class DisplayFeedbackArea : NavArea
    {
        public DisplayFeedbackArea(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            this.Text = "Display Feedback Area";
            this.BackColor = Color.PaleGoldenrod;
        }
    }
}
