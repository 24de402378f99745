/*
 * Turns pointer activity inside a labelled area into touchpad input: each move, press and release
 * is passed to the parent Touchpad with the pointer position and a matching Mouse_ state.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using PPCTablet.Client.Devices;


namespace PPCTablet.Client.UI
{
    public class TouchpadArea : NavArea
    {
        public TouchpadArea(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            this.Text = "Touchpad";
            this.BackColor = Color.PaleGoldenrod;

            this.MouseMove += new MouseEventHandler(TouchpadArea_MouseMove);
            this.MouseDown += new MouseEventHandler(TouchpadArea_MouseDown);
            this.MouseUp += new MouseEventHandler(TouchpadArea_MouseUp);
        }

        /// <summary>
        /// Coordinates come from MouseEventArgs, so they are relative to this area, not the screen;
        /// MouseMove also fires with no button held, so Process sees hovering as well as drags.
        /// </summary>
        void TouchpadArea_MouseMove(object sender, MouseEventArgs e)
        {
            ((Touchpad)ParentDevice).Process(e.X, e.Y, ControlState.Mouse_Move);
        }

        void TouchpadArea_MouseDown(object sender, MouseEventArgs e)
        {
            ((Touchpad)ParentDevice).Process(e.X, e.Y, ControlState.Mouse_Down);
        }

        void TouchpadArea_MouseUp(object sender, MouseEventArgs e)
        {
            ((Touchpad)ParentDevice).Process(e.X, e.Y, ControlState.Mouse_Up);
        }
    }
}
