using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
	/// <summary>
	/// A Label version of the Framed Button -- only displays the LabelText.
	/// 
	/// It does not have a pressed state. 
	/// </summary>
	
	public class FramedLabel : Component
	{
		private string labeltext;
		public string LabelText 
		{
			get 
			{
				return labeltext;
			}
		
			set 
			{
				labeltext = value;
				// Setting the text repaints the label, so changes show without an explicit
				// refresh.
				this.Invalidate();
			}
		}
		
		
		public string LabelImage;
	
		public string MappedValue;
		public bool Pressed;
	
		protected Color TextColor;
		protected Color ButtonColor;
		protected Color TextColorPressed;
		protected Color ButtonColorPressed;
		private Bitmap LabelImageBitmap;

	
		public FramedLabel(XmlNode compConfig,Device parentDevice) : base(compConfig,parentDevice)
		{
			// Get the Connection Attributes ... store in variables
			
			XmlAttributeCollection attributes = CompConfig.Attributes;
			
			// Each of these attributes must be present in the config node, or the indexer returns
			// null and reading its Value throws.
			LabelText = attributes["labelText"].Value;
			
			LabelImage = attributes["labelImage"].Value;
			
			MappedValue = attributes["mappedValue"].Value;
			
			Pressed = false;
	
			TextColor = Color.Black;
			ButtonColor = Color.LightGray;
	
			TextColorPressed = Color.White;
			ButtonColorPressed = Color.Blue;
		}


		/// <summary>
		/// Left empty on purpose: a label has no pressed state, so touches do nothing.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
	
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
	
		}


		
		// This function handles a PaintEventArgs event. This function is not meant to be
		// called by other functions.

		protected override void OnPaint(PaintEventArgs e)
		{
		// Get the width and height of this client area for the contorl

			int width = this.ClientSize.Width;
			int height = this.ClientSize.Height;
			
		// Create a memory, bitmap for double buffering.

			Bitmap bufferbitmap = new Bitmap(width,height);
		
		// Get the graphics device for this bitmap

			Graphics bufferimage=Graphics.FromImage(bufferbitmap);
		
		// ClearThe screen with the appropriate color
		
			SolidBrush baseBrush = new SolidBrush(this.BackColor);
			
			// Fills inside the one-pixel border, which is drawn afterwards over the edge.
			bufferimage.FillRectangle(baseBrush,1, 1, width - 2,height - 2);
			baseBrush.Dispose();
        
    //    Handle LabelText ... if any 
        if (LabelText.Length>0) 
		{
			// A double slash in the configured text becomes a line break, e.g. "Page//Up" draws on
			// two lines.
			string drawLabel = LabelText.Replace("//", "\n");	// Allows multi-line labels
			
			SizeF size = bufferimage.MeasureString(drawLabel, this.Font);
	
			SolidBrush textbrush = new SolidBrush(this.ForeColor);
			
			// Centering uses the measured size of the whole block, so multi-line text is centered
			// as one unit; text wider than the control gets a negative offset and is clipped on
			// both sides.
			bufferimage.DrawString(drawLabel, this.Font, textbrush, (width - size.Width) / 2, (height - size.Height) / 2);
			textbrush.Dispose();
		}
        
 
		// Width and height minus one keep the outline inside the client area.
		using (Pen outline = new Pen(Color.Gray))
			bufferimage.DrawRectangle(outline,0,0,width - 1, height - 1);
		
		// The finished bitmap is copied in one call so the label does not flicker while drawn.
		e.Graphics.DrawImage(bufferbitmap,0,0);
		bufferimage.Dispose();
		bufferbitmap.Dispose();
	}
	
		/// <summary>
		/// Suppressed because OnPaint covers the whole client area; erasing first would cause
		/// flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		// Do Nothing ... so its not drawn onto the screen
		}
	}
}
