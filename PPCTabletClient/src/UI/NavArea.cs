using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// Base of the touchpad and tablet areas: their sensitivity and rotation, which the host applies
	/// to the stylus' movements.
	/// </summary>
	public class NavArea : Component
	{
		public int XSensitivity;
		public int YSensitivity;
		public int Rotation;

		public NavArea(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			XmlAttributeCollection attributes = CompConfig.Attributes;
			try
			{
				XSensitivity = Convert.ToInt32(attributes["xSensitivity"].Value);
				YSensitivity = Convert.ToInt32(attributes["ySensitivity"].Value);
				Rotation = Convert.ToInt32(attributes["rotation"].Value);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Stores the options and sends them to the host of the active session.
		/// </summary>
		public void SetOptions(int xSen, int ySen, int rotation)
		{
			XSensitivity = xSen;
			YSensitivity = ySen;
			Rotation = rotation;

			UserWorkSpace workSpace = ParentDevice.ParentDesktop.ParentWorkSpace;
			if (workSpace.ActiveSessionIndex < 0)
				return;
			Session session = (Session)workSpace.OpenedSessions[workSpace.ActiveSessionIndex];
			bool tablet = ParentDevice is Tablet;
			session.SendCommandPacket((byte)(tablet ? ControlState.Tablet_Sensitivity : ControlState.Touchpad_Sensitivity), xSen, ySen);
			session.SendCommandPacket((byte)(tablet ? ControlState.Tablet_Rotation : ControlState.Touchpad_Rotation), rotation, 0);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (SolidBrush brush = new SolidBrush(Color.Gray))
				e.Graphics.DrawString(this.Text, this.Font, brush, 3, 3);
			using (Pen outline = new Pen(Color.Gray))
				e.Graphics.DrawRectangle(outline, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
		}
	}
}
