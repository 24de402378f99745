// Stand-in for Microsoft.WindowsCE.Forms, the Compact Framework's device assembly. Only the members
// that PPC Tablet calls are here. This machine has no soft keyboard (the input panel has no height)
// and no hardware buttons (no message ever reaches a MessageWindow).
using System;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		private bool enabled;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled == value) return;
				enabled = value;
				if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
			}
		}

		public Rectangle Bounds
		{
			get { return Rectangle.Empty; }
		}
	}

	public struct Message
	{
		public int Msg;
		public IntPtr WParam;
	}

	public class MessageWindow
	{
		public IntPtr Hwnd
		{
			get { return IntPtr.Zero; }
		}

		protected virtual void WndProc(ref Message m)
		{
		}

		// No native window here, so nothing to release.
		public void Dispose()
		{
		}
	}
}
