/*
 * Loaded for browserArea elements: a navigation area in pale goldenrod whose caption, File System
 * Area, is drawn by NavArea's paint.
 */
using System.Xml;
using System.Drawing;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class FileSystemArea : NavArea
    {
        public FileSystemArea(XmlNode compConfig, Device parentDevice)
            : base(compConfig, parentDevice)
        {
            this.Text = "File System Area";
            this.BackColor = Color.PaleGoldenrod;
        }
    }
}
