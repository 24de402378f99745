using System;
using System.Windows.Forms;
using System.Drawing;
using PPCTablet.Client.HWKeys;


namespace PPCTablet.Client {
	/// <summary>
	/// Container for programwide variables.
	/// </summary>
	public class Global {		
		#region Public Variables
		public static string AppFolder;
		public static UserWorkSpace ActiveWorkSpace;
		public static Bitmap CornerBitmap;
		public static bool IsProfileDirty = false;
		public static SelectProfile ProfileSelector;

		// Designer specific
		public static IntPtr MutexDesignerRunning;
		#endregion

		#region Constructor
		/// <summary>
		/// To prevent creation.
		/// </summary>
		private Global() {}
		#endregion

		#region Useful Functions
		/// <summary>
		/// Validate an integer number.  If null or length==0, returns false.
		/// </summary>
		/// <param name="textValue">String to test.</param>
		public static bool IsInteger(string textValue) {			
			// Null and "" both return false. Only the characters '0' to '9' pass, so "007" passes
			// while "-5" and " 5" fail.
			if (textValue != null && textValue != "") {
				bool bTest = true;

				foreach (char c in textValue.ToCharArray()) {
					bTest &= ('0' <= c && c <= '9');
				}
				return bTest;
			}							
			return false;
		}


		/// <summary>
		/// Return the active desktop object.
		/// </summary>		
		public static Desktop GetActiveDesktop() {
			// Requires ActiveWorkSpace to be set, and casts the entry to Desktop.
			return (Desktop) ActiveWorkSpace.OpenedDesktops[ActiveWorkSpace.ActiveDesktopIndex];
		}
		#endregion
	}
}
