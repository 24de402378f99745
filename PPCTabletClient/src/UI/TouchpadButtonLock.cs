/*
 * Latches a touchpad button: each press toggles Pressed, and the click that follows either holds
 * the mapped value down on the parent Touchpad and marks it locked, or releases it and clears the
 * lock.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class TouchpadButtonLock : Button
    {
        public TouchpadButtonLock(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            this.Click += new EventHandler(TouchpadButtonLock_Click);

            TextColor = Color.Black;
            ButtonColor = Color.Khaki;
        }

        void TouchpadButtonLock_Click(object sender, EventArgs e)
        {
            Touchpad tp = (Touchpad)ParentDevice;

            // OnMouseDown has already flipped Pressed, so true means this click engages the lock.
            if (this.Pressed)
            {
                tp.Process(this.MappedValue, ControlState.Mouse_Down);
                tp.ButtonLocked = true;
                tp.LockedValue = this.MappedValue;

            }
            else
            {
                tp.Process(this.MappedValue, ControlState.Mouse_Up);
                tp.ButtonLocked = false;
                tp.LockedValue = "";

            }

        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Pressed = !Pressed;
            Invalidate();
        }

        /// <summary>
        /// Left empty so that a release leaves Pressed as toggled until the next press.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // nothing to see here
        }
    }
}
