/*
 * Base for rectangular areas that carry an x and y sensitivity and a rotation beside the common
 * position and size. The constructor reads the three numbers from the XML node, and SetProperties
 * writes them to both the fields and the attributes and marks the profile dirty. Painting draws
 * only the Text caption and a gray outline.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class NavArea: Component
    {
        public int XSensitivity;
        public int YSensitivity;
        public int Rotation;

        public NavArea(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            XmlAttributeCollection attributes = CompConfig.Attributes;
            // A missing or non-numeric attribute ends the reads at that point, so that field and
            // those after it stay 0 while the load goes on.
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

        public void SetProperties(int x, int y, int w, int h, int xSen, int ySen, int rotation)
        {
            this.SetProperties(x, y, w, h);

            XSensitivity = xSen;
            YSensitivity = ySen;
            Rotation = rotation;

            XmlAttributeCollection attributes = CompConfig.Attributes;
            attributes["xSensitivity"].Value = xSen.ToString();
            attributes["ySensitivity"].Value = ySen.ToString();
            attributes["rotation"].Value = rotation.ToString();

            Global.IsProfileDirty = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(Color.Gray))
                e.Graphics.DrawString(this.Text, this.Font, brush,
                    3, 3);

            // The outline stops one pixel short of the right and bottom edges so it stays inside
            // the client area; for example, width 30 spans x 0 to 29.
            using (Pen outline = new Pen(Color.Gray))
                e.Graphics.DrawRectangle(outline, 0, 0,
                    this.ClientSize.Width - 1, this.ClientSize.Height - 1);
        }
    }
}
