/*
 * Holds application-wide state in static fields shared across classes. The private constructor
 * prevents instances.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace PPCTablet.Client
{
	public partial class Global
	{
		// Class used to store global application variables
		
		public static Session TransferSession;		
		public static string AppFolder;
		public static int DaysLeft;	
		public static SelectProfile ProfileSelector;
		/// <summary>
		/// Coordinate.SetParameters reads this field. While it is null, the scales are left
		/// unchanged.
		/// </summary>
		public static UserWorkSpace ActiveWorkSpace;
		public static Bitmap CornerBitmap;
		public static XmlDocument ActiveProfile;
		public static bool Encrypted;
        public static bool KeepLoading;
        public static string ActiveProfileName;

        private Global() {
		   // static class. No instantiation!
		}

	}
}
