/*
 * Holds one decoration look as a corner size, corner and border bitmaps and a background colour;
 * because every field is static, all instances share one set.
 */
using System.Drawing;

namespace PPCTablet.Client.UI
{
    public class DecorationStyle
    {
        public static int CornerSize;

        public static Bitmap LeftUpperCorner;
        public static Bitmap RightUpperCorner;
        public static Bitmap LeftLowerCorner;
        public static Bitmap RightLowerCorner;

        public static Bitmap TopBorder;
        public static Bitmap LeftBorder;
        public static Bitmap BottomBorder;
        public static Bitmap RightBorder;

        public static Color BackgroundColor;

        public DecorationStyle()
        {
        }
    }
}
