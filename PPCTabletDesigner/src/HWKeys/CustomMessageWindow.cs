using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client.HWKeys {
	/// <summary>
	/// Custom implementation of MessageWindow to process WM_HOTKEY
	/// messages sent when the corresponding key is pressed.
	/// </summary>
	public class CustomMessageWindow : MessageWindow {

		private EditHardwareButton Sender;
		public const int WM_HOTKEY = 0x312; // Specified in Win32's 'WinUser.h'

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CustomMessageWindow(EditHardwareButton sender) {
			Sender = sender;
			// The record key is registered for this window's handle, so WM_HOTKEY messages are
			// posted here.
			Misc.RegisterRecordKey(this.Hwnd);
		}
        
		/// <summary>
		/// Handle the WM_HOTKEY message.
		/// </summary>
		protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg) {			
			switch (msg.Msg) {
				case WM_HOTKEY:
					// For WM_HOTKEY, WParam holds the hot-key identifier. All other messages are
					// passed on to the base class.
					Sender.OnHWKey((int)msg.WParam);
					break;
				default:
					base.WndProc (ref msg);
					break;
			}
		} // WndProc
	}
}
