/*
 * Base control for every designer component, tied to an XML config node and a parent device.
 * Position and size are kept in unscaled units in _x, _y, _w and _h, and each setter pushes the
 * value through Coordinate scaling into Left, Top, Width or Height. The constructor reads these
 * from the node's attributes and adds the control to the desktop; SetProperties writes both the
 * control and the XML and marks the profile dirty. A mouse press hands the component to the
 * desktop's Handle to start a drag, and Delete removes it from the XML, the device list and the
 * screen.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI
{
    public class Component : Control
    {
        //--- fields ---//
        public XmlNode CompConfig;             // store the xml-based config 
        public Device ParentDevice;            // a component must belong to a device

        private int _x;                        // used to store value in actual size
        /// <summary>
        /// Reading X gives back the stored config value, while Left holds the result of
        /// Coordinate.ScaleX, so the two can differ.
        /// </summary>
        public int X
        {
            get { return _x; }
            set 
            {
                _x = value;
                this.Left = Coordinate.ScaleX(_x); 
            }
        }
        private int _y;                        // used to store value in actual size
        public int Y
        {
            get { return _y; }
            set 
            {
                _y = value;
                this.Top = Coordinate.ScaleY(_y); 
            }
        }
        private int _w;                        // used to store value in actual size
        public int W
        {
            get { return _w; }
            set 
            { 
                _w = value;
                this.Width = Coordinate.ScaleX(_w); 
            }
        }
        private int _h;                        // used to store value in actual size
        public int H
        {
            get { return _h; }
            set 
            {
                _h = value;
                this.Height = Coordinate.ScaleY(_h); 
            }
        }

        //--- methods ---//
        public Component(XmlNode compConfig, Device parentDevice)
        {
            this.CompConfig = compConfig;
            this.ParentDevice = parentDevice;

            XmlAttributeCollection attributes = this.CompConfig.Attributes;
            this.X = Convert.ToInt32(attributes["x"].Value);
            this.Y = Convert.ToInt32(attributes["y"].Value);
            this.W = Convert.ToInt32(attributes["w"].Value);
            this.H = Convert.ToInt32(attributes["h"].Value);
            // Joining the desktop's Controls makes the component show and sets Parent, which
            // Delete later uses to remove it.
            this.ParentDevice.ParentDesktop.Controls.Add(this);
        }

        /// <summary>
        /// The control is updated first, then the attributes as decimal strings;
        /// Handle.SetCoordinatesToControl passes values already put through the reverse scaling.
        /// </summary>
        public void SetProperties(int x, int y, int w, int h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;

            XmlAttributeCollection attributes = CompConfig.Attributes;
            attributes["x"].Value = x.ToString();
            attributes["y"].Value = y.ToString();
            attributes["w"].Value = w.ToString();
            attributes["h"].Value = h.ToString();

            Global.IsProfileDirty = true;
        }

        public void Delete()
        {
            // The desktop's handle is hidden first, since it may still frame this component.
            ParentDevice.ParentDesktop.ControlHandle.Visible = false;

            // The node leaves the XML first, then the component leaves the device list and the
            // desktop, and only then is it disposed.
            CompConfig.ParentNode.RemoveChild(CompConfig);
            Global.IsProfileDirty = true;

            ParentDevice.Components.Remove(this);
            this.Parent.Controls.Remove(this);
            this.Dispose();
        }

        /// <summary>
        /// Types without a case, such as "scrollbarArea", give an empty string.
        /// </summary>
        public static string TranslateToFullName(string compType)
        {
            string nameFull = "";
            switch (compType)
            {
                case "touchpadArea":
                    nameFull = "touchpad motion area";
                    break;
                case "tabletArea":
                    nameFull = "tablet motion area";
                    break;
                case "keyButton":
                    nameFull = "key button";
                    break;
                case "desktopButton":
                    nameFull = "desktop switch button";
                    break;
                case "tabletButton":
                    nameFull = "tablet button";
                    break;
                case "touchpadButton":
                    nameFull = "touchpad button";
                    break;
                case "touchpadButtonLock":
                    nameFull = "touchpad button lock";
                    break;
            }

            return nameFull;
        }

        //--- event handlers ---//
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            //--- transfer mouse event to mapping handle ---//
            Handle handle = ParentDevice.ParentDesktop.ControlHandle;

            // Setting MappedControl moves the handle around this component and brings both to the
            // front; InitializeQuickDrag then starts a move-only drag from the press point, given
            // in this control's coordinates.
            handle.MappedControl = this;
            handle.InitializeQuickDrag(e.X, e.Y);

            // Capture passes from the component to the handle, so the following moves and the
            // release reach the handle.
            this.Capture = false;
            handle.Capture = true;
        }

    }
}
