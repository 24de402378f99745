using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    /// <summary>
    /// Button component with label text, an optional label image and a mapped value, all read from
    /// and written back to the XML attributes.
    /// </summary>
    public class Button : Component
    {
        #region FIELDS AND PROPERTIES
        //--- fields and their associated properties ---//
        public string LabelText;
        public string LabelImage;
        public string MappedValue;
        public bool Pressed;

        //--- other fields ---//
        protected Color TextColor;
        protected Color ButtonColor;
        protected Color TextColorPressed;
        protected Color ButtonColorPressed;

        private Bitmap LabelImageBitmap;

        #endregion
        
        public Button(XmlNode compConfig, Device parentDevice) 
            :base(compConfig, parentDevice)
        {
            XmlAttributeCollection attributes = CompConfig.Attributes;
            // labelText, labelImage and mappedValue must exist or construction throws
            // NullReferenceException.
            LabelText = attributes["labelText"].Value;
            LabelImage = attributes["labelImage"].Value;
            MappedValue = attributes["mappedValue"].Value;

            Pressed = false;

            //--- specific to active button types ---//
            TextColor = Color.Black;
            ButtonColor = Color.PeachPuff;
            TextColorPressed = Color.White;
            ButtonColorPressed = Color.Blue;

            //--- load corner buttonBitmap and label buttonBitmap ---//
            LoadCornerImage();
            LoadLabelImage(LabelImage);
        }

        /// <summary>
        /// The corner bitmap is shared through Global and loaded only once. A load failure is
        /// swallowed and leaves it null, so the corner is simply not drawn.
        /// </summary>
        private void LoadCornerImage()
        {
            if (Global.CornerBitmap == null)
            {
                try
                {
                    Global.CornerBitmap = new Bitmap(System.IO.Path.Combine(Global.AppFolder, "LeftUpper.gif"));
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Uses the LabelImage field for the empty check but the parameter for the file name, so
        /// callers set LabelImage first. The previous bitmap is released; a failed load leaves none.
        /// </summary>
        private void LoadLabelImage(string imageFileName)
        {
            if (LabelImageBitmap != null)
            {
                LabelImageBitmap.Dispose();
                LabelImageBitmap = null;
            }

            //--- if image file name is empty, the button should have no image ---//
            if (LabelImage == "")
            {
                LabelImageBitmap = null;
                return;
            }

            //--- otherwise, try to load the image ---//
            try
            {
                LabelImageBitmap = new Bitmap(System.IO.Path.Combine(Global.AppFolder, imageFileName));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sets the geometry through the base SetProperties, which writes x, y, w and h to XML, and
        /// then the button attributes.
        /// </summary>
        public void SetProperties(int x, int y, int w, int h, string labelText, string labelImage, string mappedValue)
        {
            this.SetProperties(x, y, w, h);

            this.LabelText = labelText;
            LabelImage = labelImage;
            LoadLabelImage(labelImage);
            this.MappedValue = mappedValue;

            XmlAttributeCollection attributes = CompConfig.Attributes;
            attributes["labelText"].Value = labelText;
            attributes["labelImage"].Value = labelImage;
            attributes["mappedValue"].Value = mappedValue;

            Global.IsProfileDirty = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
             ////--- set colors depending on its current status ---//
            if (this.Enabled)   // user can interact with the button
            {
                // it is probably in PR_START mode and pressed by user
                if (this.Pressed)
                {
                    this.ForeColor = this.TextColorPressed;
                    this.BackColor = this.ButtonColorPressed;
                }
                else
                {
                    this.ForeColor = this.TextColor;
                    this.BackColor = this.ButtonColor;
                }
            }
            else    // cannot be pressed because it is PR_STOP
            {
                this.ForeColor = Color.Black;
                this.BackColor = Color.LightGray;
            }

            //--- draw image and text ---//
            int clientSizeW = this.ClientSize.Width;
            int clientSizeH = this.ClientSize.Height;

            // The image is centred, and pure white pixels are drawn transparent through the colour
            // key.
            if (this.LabelImageBitmap != null)
            {
                int imageW = this.LabelImageBitmap.Width;
                int imageH = this.LabelImageBitmap.Height;
                int leftImage = (clientSizeW - imageW) / 2;
                int topImage = (clientSizeH - imageH) / 2;

                ImageAttributes imageAttributes = new ImageAttributes();
                Color white = Color.FromArgb(255, 255, 255);
                imageAttributes.SetColorKey(white, white);
                e.Graphics.DrawImage(this.LabelImageBitmap, 
                    new Rectangle(leftImage, topImage, imageW, imageH),
                    0, 0, imageW, imageH,
                    GraphicsUnit.Pixel, imageAttributes);
                imageAttributes.Dispose();
            }


            if (this.LabelText.Length > 0)
            {
                // "//" in the label text is a line break, e.g. "Ctrl//Alt" is drawn on two lines.
                string text = this.LabelText.Replace("//", "\n");
                SizeF textSize = e.Graphics.MeasureString(text, this.Font);
                using (SolidBrush brush = new SolidBrush(this.ForeColor))
                    e.Graphics.DrawString(text, this.Font, brush,
                        (clientSizeW - textSize.Width) / 2, (clientSizeH - textSize.Height) / 2);
            }

            //--- draw outline and corners ---//
            using (Pen outline = new Pen(Color.Gray))
                e.Graphics.DrawRectangle(outline, 0, 0, clientSizeW - 1, clientSizeH - 1);
            if (Global.CornerBitmap != null)
            {
                // Changes a pixel of the shared bitmap to this button's back colour, so the corner
                // image is altered for every button that draws it after this.
                Global.CornerBitmap.SetPixel(4, 4, this.BackColor);
                e.Graphics.DrawImage(Global.CornerBitmap, 0, 0);
            }

            //--- draw illegal mark if necessary ---//
            if (this.MappedValue == "")
            {
                string markText = "?";
                using (SolidBrush mark = new SolidBrush(Color.Red))
                    e.Graphics.DrawString(markText, this.Font, mark,
                        2, 0);
            }

            //--- need to call the base version in all overrides ---//
            base.OnPaint(e);
        }
    }
}
