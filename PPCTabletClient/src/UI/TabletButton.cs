/*
 * Forwards presses on a configured button to its parent device, which must be a Tablet: mouse down
 * sends the button's mapped value with Tablet_Down, and mouse up sends it with Tablet_Up.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class TabletButton : Button
    {
        public TabletButton(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            MouseDown += new MouseEventHandler(TabletButton_MouseDown);
            MouseUp += new MouseEventHandler(TabletButton_MouseUp);

            TextColor = Color.Black;
            ButtonColor = Color.Khaki;
        }

        /// <summary>
        /// The cast throws InvalidCastException if this button was built for a device that is not a
        /// Tablet.
        /// </summary>
        void TabletButton_MouseDown(object sender, MouseEventArgs e)
        {
            ((Tablet)ParentDevice).Process(this.MappedValue, ControlState.Tablet_Down);
        }

        void TabletButton_MouseUp(object sender, MouseEventArgs e)
        {
            ((Tablet)ParentDevice).Process(this.MappedValue, ControlState.Tablet_Up);
        }
    }
}
