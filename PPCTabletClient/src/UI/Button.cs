using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// The framed button: label text, an optional label image and the mapped value it sends, all
	/// from the component's attributes. It shows as pressed while the stylus is down.
	/// </summary>
	public class Button : Component
	{
		public string LabelText;
		public string LabelImage;
		public string MappedValue;
		public bool Pressed;

		protected Color TextColor;
		protected Color ButtonColor;
		protected Color TextColorPressed;
		protected Color ButtonColorPressed;

		private Bitmap LabelImageBitmap;

		public Button(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice)
		{
			XmlAttributeCollection attributes = CompConfig.Attributes;
			LabelText = attributes["labelText"].Value;
			LabelImage = attributes["labelImage"].Value;
			MappedValue = attributes["mappedValue"].Value;

			Pressed = false;

			TextColor = Color.Black;
			ButtonColor = Color.LightGray;
			TextColorPressed = Color.White;
			ButtonColorPressed = Color.Blue;

			// The corner bitmap is shared and loaded once; a missing file leaves it null.
			try
			{
				if (Global.CornerBitmap == null)
					Global.CornerBitmap = new Bitmap(System.IO.Path.Combine(Global.AppFolder, "LeftUpper.gif"));
			}
			catch
			{
			}
			try
			{
				if (LabelImage != "")
					LabelImageBitmap = new Bitmap(System.IO.Path.Combine(Global.AppFolder, LabelImage));
			}
			catch
			{
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Pressed = true;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.ForeColor = Pressed ? TextColorPressed : TextColor;
			this.BackColor = Pressed ? ButtonColorPressed : ButtonColor;

			int width = this.ClientSize.Width;
			int height = this.ClientSize.Height;
			e.Graphics.Clear(this.BackColor);

			// The image is centred; pure white pixels are drawn transparent.
			if (LabelImageBitmap != null)
			{
				using (ImageAttributes imageAttributes = new ImageAttributes())
				{
					imageAttributes.SetColorKey(Color.White, Color.White);
					e.Graphics.DrawImage(LabelImageBitmap,
						new Rectangle((width - LabelImageBitmap.Width) / 2, (height - LabelImageBitmap.Height) / 2,
						LabelImageBitmap.Width, LabelImageBitmap.Height),
						0, 0, LabelImageBitmap.Width, LabelImageBitmap.Height, GraphicsUnit.Pixel, imageAttributes);
				}
			}

			if (LabelText.Length > 0)
			{
				// "//" in the label is a line break.
				string text = LabelText.Replace("//", "\n");
				SizeF textSize = e.Graphics.MeasureString(text, this.Font);
				using (SolidBrush brush = new SolidBrush(this.ForeColor))
					e.Graphics.DrawString(text, this.Font, brush, (width - textSize.Width) / 2, (height - textSize.Height) / 2);
			}

			using (Pen outline = new Pen(Color.Gray))
				e.Graphics.DrawRectangle(outline, 0, 0, width - 1, height - 1);
			if (Global.CornerBitmap != null)
				e.Graphics.DrawImage(Global.CornerBitmap, 0, 0);

			base.OnPaint(e);
		}
	}
}
