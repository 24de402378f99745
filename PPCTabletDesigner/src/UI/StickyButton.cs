/*
 * A hand-drawn toggle button. Each mouse press flips its pressed state and swaps dark-on-light for
 * light-on-dark system colors. Mouse up and move do nothing, so the look sticks until the next
 * press. Painting fills the background, draws a border and centres the text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PPCTablet.Client.UI
{
	public class StickyButton: Control
	{
		private bool Pressed;

		public StickyButton()
		{
			Pressed=false;
			
			BackColor=SystemColors.Control;
			ForeColor=SystemColors.ControlText;
		}

		public void SwitchPressedState()
		{
			// This passes null event args, which OnMouseDown never reads, so a code-driven toggle
			// behaves like a tap.
			OnMouseDown(null);
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{	
			if(this.Pressed==false)
			{
				this.BackColor=SystemColors.ControlDarkDark;
				this.ForeColor=SystemColors.ControlLightLight;
			}
			else
			{
				this.BackColor=SystemColors.Control;
				this.ForeColor=SystemColors.ControlText;
			}

			this.Pressed=!this.Pressed;
			
		}
		protected override void OnMouseUp(MouseEventArgs e){
			
		}
		protected override void OnMouseMove(MouseEventArgs e){
			
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Empty button OnPaintBackground to increase performance.
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r=new Rectangle(0,0,this.Width,this.Height);

			// Fill the button rectangle with the background color.
			using (SolidBrush back = new SolidBrush(this.BackColor))
				e.Graphics.FillRectangle(back, r);

			// Shrinking by one keeps DrawRectangle's right and bottom edges inside the control: a
			// 100x30 control gets a border spanning 0..99 by 0..29.
			r.Width=r.Width-1;
			r.Height=r.Height-1;

			// Draw button border lines.
			using (Pen border = new Pen(SystemColors.ControlText))
				e.Graphics.DrawRectangle(border, r);
			
			// Draw the string into the Button rectangle.
			SizeF s=e.Graphics.MeasureString(this.Text, this.Font);
			float textwidth=(int)s.Width;
			float textheight=(int)s.Height;

			float hmid=this.Width/2;
			float vmid=this.Height/2;

			float startx=hmid-textwidth/2;
			float starty=vmid-textheight/2;

			using (SolidBrush text = new SolidBrush(this.ForeColor))
				e.Graphics.DrawString(this.Text, this.Font, text,startx,starty);
		}
	}
}
