/*
 * Reports stylus positions in the area's own client coordinates to its parent device. That device
 * must be a Devices.ScrollBar, since every handler casts to it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// Sends the stylus' down, moves and up to the parent ScrollBar.
	/// </summary>
	public class ScrollBarArea : NavArea
	{
		public ScrollBarArea(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			// With empty Text, the inherited NavArea paint draws no caption, only the outline.
			this.Text = "";
			this.BackColor = Color.LightSteelBlue;

			this.MouseDown += new MouseEventHandler(ScrollBarArea_MouseDown);
			this.MouseMove += new MouseEventHandler(ScrollBarArea_MouseMove);
			this.MouseUp += new MouseEventHandler(ScrollBarArea_MouseUp);
		}

		void ScrollBarArea_MouseDown(object sender, MouseEventArgs e)
		{
			((Devices.ScrollBar)ParentDevice).Process(e.X, e.Y, ControlState.Scroll_Down);
		}

		void ScrollBarArea_MouseMove(object sender, MouseEventArgs e)
		{
			// Moves with no button held are dropped, so only drags between a down and an up reach
			// the scroll bar.
			if (e.Button != MouseButtons.None)
				((Devices.ScrollBar)ParentDevice).Process(e.X, e.Y, ControlState.Scroll_Move);
		}

		void ScrollBarArea_MouseUp(object sender, MouseEventArgs e)
		{
			((Devices.ScrollBar)ParentDevice).Process(e.X, e.Y, ControlState.Scroll_Up);
		}
	}
}
