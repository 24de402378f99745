/*
 * Holds Win32 virtual-key codes as named integers, one field per key, with the values winuser.h
 * gives them. The fields are public static but neither const nor readonly, so any code can
 * reassign them, and they cannot serve as case labels in a switch.
 */
using Microsoft.WindowsCE.Forms;

namespace PPCTablet.Client
{
	/// <summary>
	/// Virtual Key Codes.
	/// </summary>
	public class KeyCodes {
		/// <summary>
		/// Mouse buttons share the key-code space: left is 0x01, right 0x02 and middle 0x04, while
		/// 0x03 is the cancel (Ctrl+Break) code.
		/// </summary>
		public static int	VK_LBUTTON		= 0x01;
		public static int	VK_RBUTTON		= 0x02;
		public static int	VK_CANCEL		= 0x03;
		public static int	VK_MBUTTON		= 0x04;
		public static int	VK_BACK			= 0x08;
		public static int	VK_TAB			= 0x09;
		public static int	VK_CLEAR		= 0x0C;
		public static int	VK_RETURN		= 0x0D;
		public static int	VK_SHIFT		= 0x10;
		/// <summary>
		/// VK_SHIFT, VK_CONTROL and VK_MENU (the Alt key) do not tell left from right; the sided
		/// codes are at 0xA0 to 0xA5.
		/// </summary>
		public static int	VK_CONTROL		= 0x11;
		public static int	VK_MENU			= 0x12;
		public static int	VK_PAUSE		= 0x13;
		public static int	VK_CAPITAL		= 0x14;
		public static int	VK_ESCAPE		= 0x1B;
		public static int	VK_SPACE		= 0x20;
		public static int	VK_PRIOR		= 0x21;
		public static int	VK_NEXT			= 0x22;
		public static int	VK_END			= 0x23;
		public static int	VK_HOME			= 0x24;
		public static int	VK_LEFT			= 0x25;
		public static int	VK_UP			= 0x26;
		public static int	VK_RIGHT		= 0x27;
		public static int	VK_DOWN			= 0x28;
		public static int	VK_SELECT		= 0x29;
		public static int	VK_EXECUTE		= 0x2B;
		public static int	VK_SNAPSHOT		= 0x2C;
		public static int	VK_INSERT		= 0x2D;
		public static int	VK_DELETE		= 0x2E;
		public static int	VK_HELP			= 0x2F;
		/// <summary>
		/// Digit keys equal the ASCII codes of '0' to '9', so VK_0 + n is the key for digit n; for
		/// example VK_7 is 0x30 + 7 = 0x37.
		/// </summary>
		public static int	VK_0			= 0x30;
		public static int	VK_1			= 0x31;
		public static int	VK_2			= 0x32;
		public static int	VK_3			= 0x33;
		public static int	VK_4			= 0x34;
		public static int	VK_5			= 0x35;
		public static int	VK_6			= 0x36;
		public static int	VK_7			= 0x37;
		public static int	VK_8			= 0x38;
		public static int	VK_9			= 0x39;		
		/// <summary>
		/// Letters equal the ASCII codes of the capital letters, and 0x3A to 0x40 have no field;
		/// for example VK_A + 3 = 0x44 = VK_D.
		/// </summary>
		public static int	VK_A			= 0x41;
		public static int	VK_B			= 0x42;
		public static int	VK_C			= 0x43;
		public static int	VK_D			= 0x44;
		public static int	VK_E			= 0x45;
		public static int	VK_F			= 0x46;
		public static int	VK_G			= 0x47;
		public static int	VK_H			= 0x48;
		public static int	VK_I			= 0x49;
		public static int	VK_J			= 0x4A;
		public static int	VK_K			= 0x4B;
		public static int	VK_L			= 0x4C;
		public static int	VK_M			= 0x4D;
		public static int	VK_N			= 0x4E;
		public static int	VK_O			= 0x4F;
		public static int	VK_P			= 0x50;
		public static int	VK_Q			= 0x51;
		public static int	VK_R			= 0x52;
		public static int	VK_S			= 0x53;
		public static int	VK_T			= 0x54;
		public static int	VK_U			= 0x55;
		public static int	VK_V			= 0x56;
		public static int	VK_W			= 0x57;
		public static int	VK_X			= 0x58;
		public static int	VK_Y			= 0x59;
		public static int	VK_Z			= 0x5A;
		public static int	VK_LWIN			= 0x5B;
		public static int	VK_RWIN			= 0x5C;
		public static int	VK_APPS			= 0x5D;
		/// <summary>
		/// Number-pad digits run from 0x60 and are distinct from the top-row digits: VK_NUMPAD5 is
		/// 0x60 + 5 = 0x65, while VK_5 is 0x35.
		/// </summary>
		public static int	VK_NUMPAD0		= 0x60;
		public static int	VK_NUMPAD1		= 0x61;
		public static int	VK_NUMPAD2		= 0x62;
		public static int	VK_NUMPAD3		= 0x63;
		public static int	VK_NUMPAD4		= 0x64;
		public static int	VK_NUMPAD5		= 0x65;
		public static int	VK_NUMPAD6		= 0x66;
		public static int	VK_NUMPAD7		= 0x67;
		public static int	VK_NUMPAD8		= 0x68;
		public static int	VK_NUMPAD9		= 0x69;
		public static int	VK_MULTIPLY		= 0x6A;
		public static int	VK_ADD			= 0x6B;
		public static int	VK_SEPARATOR	= 0x6C;
		public static int	VK_SUBTRACT		= 0x6D;
		public static int	VK_DECIMAL		= 0x6E;
		public static int	VK_DIVIDE		= 0x6F;
		/// <summary>
		/// Function keys are consecutive from 0x70, so key Fn is 0x70 + n - 1: F10 is 0x79 and F24
		/// is 0x87.
		/// </summary>
		public static int	VK_F1			= 0x70;
		public static int	VK_F2			= 0x71;
		public static int	VK_F3			= 0x72;
		public static int	VK_F4			= 0x73;
		public static int	VK_F5			= 0x74;
		public static int	VK_F6			= 0x75;
		public static int	VK_F7			= 0x76;
		public static int	VK_F8			= 0x77;
		public static int	VK_F9			= 0x78;
		public static int	VK_F10			= 0x79;
		public static int	VK_F11			= 0x7A;
		public static int	VK_F12			= 0x7B;
		public static int	VK_F13			= 0x7C;
		public static int	VK_F14			= 0x7D;
		public static int	VK_F15			= 0x7E;
		public static int	VK_F16			= 0x7F;
		public static int	VK_F17			= 0x80;
		public static int	VK_F18			= 0x81;
		public static int	VK_F19			= 0x82;
		public static int	VK_F20			= 0x83;
		public static int	VK_F21			= 0x84;
		public static int	VK_F22			= 0x85;
		public static int	VK_F23			= 0x86;
		public static int	VK_F24			= 0x87;
		public static int	VK_NUMLOCK		= 0x90;
		public static int	VK_SCROLL		= 0x91;
		/// <summary>
		/// Left and right variants come in pairs with the left key on the even code: shift, then
		/// control, then Alt.
		/// </summary>
		public static int	VK_LSHIFT		= 0xA0;
		public static int	VK_RSHIFT		= 0xA1;
		public static int	VK_LCONTROL		= 0xA2;
		public static int	VK_RCONTROL		= 0xA3;
		public static int	VK_LMENU		= 0xA4;
		public static int	VK_RMENU		= 0xA5;

		/// <summary>
		/// The fields are not in numeric order here; the OEM group at 0xBB to 0xBE comes after this
		/// one.
		/// </summary>
		public static int	VK_ATTN			= 0xF6;
		public static int	VK_CRSEL		= 0xF7;
		public static int	VK_EXSEL		= 0xF8;
		public static int	VK_EREOF		= 0xF9;
		public static int	VK_PLAY			= 0xFA;
		public static int	VK_ZOOM			= 0xFB;
		public static int	VK_NONAME		= 0xFC;
		public static int	VK_PA1			= 0xFD;
		public static int	VK_OEM_CLEAR	= 0xFE;

		/// <summary>
		/// These four are the plus, comma, minus and period keys of the main keyboard, not the
		/// number-pad operators at 0x6A to 0x6F.
		/// </summary>
		public static int	VK_OEM_PLUS		= 0xBB;
		public static int	VK_OEM_COMMA	= 0xBC;
		public static int	VK_OEM_MINUS	= 0xBD;
		public static int	VK_OEM_PERIOD	= 0xBE;
	}
}
