/*
 * Acts as a touchpad mouse button: pressing sends the button's mapped value to the parent Touchpad
 * as Mouse_Down, and releasing sends it as Mouse_Up, the same states the touchpad area sends for
 * pointer presses.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using PPCTablet.Client.Devices;


namespace PPCTablet.Client.UI
{
    public class TouchpadButton : Button
    {
        public TouchpadButton(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            MouseDown += new MouseEventHandler(TouchpadButton_MouseDown);
            MouseUp += new MouseEventHandler(TouchpadButton_MouseUp);

            TextColor = Color.Black;
            ButtonColor = Color.Khaki;
        }

        /// <summary>
        /// The cast throws if the parent device is not a Touchpad.
        /// </summary>
        void TouchpadButton_MouseDown(object sender, MouseEventArgs e)
        {
            ((Touchpad)ParentDevice).Process(this.MappedValue, ControlState.Mouse_Down);
        }

        void TouchpadButton_MouseUp(object sender, MouseEventArgs e)
        {
            ((Touchpad)ParentDevice).Process(this.MappedValue, ControlState.Mouse_Up);
        }
    }
}
