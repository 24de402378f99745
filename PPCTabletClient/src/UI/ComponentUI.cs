/*
 * Gives profile-defined controls their position and size and connects key buttons to the keyboard
 * device. Component keeps the unscaled x, y, w and h from its XML attributes, sets the control's
 * Left, Top, Width and Height through Coordinate scaling whenever one changes, and then adds
 * itself to the parent desktop. KeyButton forwards its mapped value to its Keyboard on mouse down
 * and up.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

using PPCTablet.Client.Devices;

namespace PPCTablet.Client.UI {
	/// <summary>
	/// Implements Component object.
	/// Inherits from Control.
	/// </summary>
	public class Component : Control {
		public XmlNode CompConfig;
		public Device ParentDevice;
		int _x, _y, _w, _h;
		/// <summary>
		/// Getters return the profile value, and setters also move or resize the control to the
		/// scaled pixel value. Assigning Left, Top, Width or Height directly would leave the stored
		/// profile values stale.
		/// </summary>
		public int X {
			get {
				return _x;
			}
			set {
				_x = value;
				this.Left = Coordinate.ScaleX(_x);
			}
		}
		public int Y {
			get {
				return _y;
			}
			set {
				_y = value;
				this.Top = Coordinate.ScaleY(_y);
			}
		}
		public int W {
			get {
				return _w;
			}
			set {
				_w = value;
				this.Width = Coordinate.ScaleX(_w);
			}
		}
		public int H {
			get {
				return _h;
			}
			set {
				_h = value;
				this.Height = Coordinate.ScaleY(_h);
			}
		}
		/// <summary>
		/// Each of x, y, w and h must be present and integral, because a missing attribute gives a
		/// null lookup and throws. The control joins the desktop only at the end of construction.
		/// </summary>
		public Component (XmlNode compConfig, Device parentDevice){
			CompConfig = compConfig;
			ParentDevice = parentDevice;
			XmlAttributeCollection attrs = CompConfig.Attributes;
			X = Convert.ToInt32(attrs["x"].Value);
			Y = Convert.ToInt32(attrs["y"].Value);
			W = Convert.ToInt32(attrs["w"].Value);
			H = Convert.ToInt32(attrs["h"].Value);
			(ParentDevice.ParentDesktop).Controls.Add(this);
		} //end-ctor
	} //end_class

	/// <summary>
	/// Implements KeyButton object.
	/// Inherits from Button.
	/// </summary>
	public class KeyButton : Button {
		public KeyButton(XmlNode compConfig, Device parentDevice) : base(compConfig, parentDevice) {
			this.MouseDown +=new MouseEventHandler(KeyButton_MouseDown);
			this.MouseUp +=new MouseEventHandler(KeyButton_MouseUp);
			TextColor = Color.Black;
			ButtonColor = Color.LightBlue;
		} //end-ctor
		/// <summary>
		/// Casts the parent to Keyboard, so the button must belong to one. Keyboard.Process acts on
		/// key-down only, so the MouseUp handler sends nothing.
		/// </summary>
		private void KeyButton_MouseDown (object sender, MouseEventArgs e) {
			((Keyboard)ParentDevice).Process(MappedValue, ControlState.ServerKeyDown);
		} //end-method
		private void KeyButton_MouseUp (object sender, MouseEventArgs e) {
			((Keyboard)ParentDevice).Process(MappedValue, ControlState.ServerKeyUp);
		} //end-method
	} //end_class
}
