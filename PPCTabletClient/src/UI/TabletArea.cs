using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// Sends the stylus' down, moves and up to the parent Tablet and draws its ink, which the
	/// tablet's CLEAR button wipes by invalidating the area.
	/// </summary>
	public class TabletArea : NavArea
	{
		private ArrayList Strokes = new ArrayList();
		private ArrayList CurrentStroke;

		public TabletArea(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			this.Text = "Tablet";
			this.BackColor = Color.PaleGoldenrod;

			this.MouseDown += new MouseEventHandler(TabletArea_MouseDown);
			this.MouseMove += new MouseEventHandler(TabletArea_MouseMove);
			this.MouseUp += new MouseEventHandler(TabletArea_MouseUp);
		}

		void TabletArea_MouseDown(object sender, MouseEventArgs e)
		{
			CurrentStroke = new ArrayList();
			CurrentStroke.Add(new Point(e.X, e.Y));
			Strokes.Add(CurrentStroke);
			((Tablet)ParentDevice).Process(e.X, e.Y, ControlState.Tablet_Down);
		}

		void TabletArea_MouseMove(object sender, MouseEventArgs e)
		{
			if (CurrentStroke == null)
				return;
			Point last = (Point)CurrentStroke[CurrentStroke.Count - 1];
			CurrentStroke.Add(new Point(e.X, e.Y));
			using (Graphics g = CreateGraphics())
			using (Pen ink = new Pen(Color.Black))
				g.DrawLine(ink, last.X, last.Y, e.X, e.Y);
			((Tablet)ParentDevice).Process(e.X, e.Y, ControlState.Tablet_Move);
		}

		void TabletArea_MouseUp(object sender, MouseEventArgs e)
		{
			CurrentStroke = null;
			((Tablet)ParentDevice).Process(e.X, e.Y, ControlState.Tablet_Up);
		}

		/// <summary>
		/// An invalidation wipes the ink: the area is painted afresh without it.
		/// </summary>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			if (CurrentStroke == null)
				Strokes.Clear();
			base.OnInvalidated(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen ink = new Pen(Color.Black))
				foreach (ArrayList stroke in Strokes)
					for (int i = 1; i < stroke.Count; i++)
						e.Graphics.DrawLine(ink, (Point)stroke[i - 1], (Point)stroke[i]);
		}
	}
}
