using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// Shows the host's screen: the active session's latest feedback frame, fitted to the area.
	/// The session's feedback thread invalidates the area after each frame.
	/// </summary>
	public class FeedbackArea : Component
	{
		public FeedbackArea(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			this.BackColor = Color.Black;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			UserWorkSpace workSpace = ParentDevice.ParentDesktop.ParentWorkSpace;
			Image frame = null;
			if (workSpace.ActiveSessionIndex >= 0)
				frame = ((Session)workSpace.OpenedSessions[workSpace.ActiveSessionIndex]).FeedbackImage;
			if (frame == null)
				e.Graphics.Clear(this.BackColor);
			else
				e.Graphics.DrawImage(frame, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height),
					new Rectangle(0, 0, frame.Width, frame.Height), GraphicsUnit.Pixel);
		}
	}
}
