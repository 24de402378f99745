/*
 * Maps coordinates between a workspace's reference resolution and the primary screen using shared
 * static scale factors. SetParameters must run before any Scale or ReverseScale call, because
 * unset scales are zero.
 */
using System;
using System.Windows.Forms;

namespace PPCTablet.Client
{
	public class Coordinate
	{
		public static float XScale;
		public static float YScale;
		public static string Mode;
		
		private Coordinate()
		{
		}
		
		public static void SetParameters()
		{
			int screenWidth = Screen.PrimaryScreen.Bounds.Width;
			int screenHeight = Screen.PrimaryScreen.Bounds.Height;
			int refWidth; int refHeight;
			if (Global.ActiveWorkSpace != null)
			{
				refWidth = Global.ActiveWorkSpace.ReferenceWidth;
				refHeight = Global.ActiveWorkSpace.ReferenceHeight;
				// For example, a 480-wide screen with a 240-wide reference gives XScale 2, so
				// ScaleX(10) returns 20.
				XScale = (float)screenWidth / (float)refWidth;
				YScale =  CalculateYScaleFactor(screenHeight, refHeight);
			}
			// A square screen counts as portrait.
			Mode = (screenWidth > screenHeight)? "landscape" : "portrait";
		}

		public static void SetParameters(int refWidth, int refHeight)
		{
			int screenWidth = Screen.PrimaryScreen.Bounds.Width;
			int screenHeight = Screen.PrimaryScreen.Bounds.Height;
			XScale = (float)screenWidth / (float)refWidth;
			YScale = CalculateYScaleFactor(screenHeight, refHeight);
			Mode = (screenWidth > screenHeight)? "landscape" : "portrait";
		}
		
		public static float CalculateYScaleFactor(int screenHeight, int refHeight)
		{
			// Both heights drop this band before dividing. A 640 screen with a 320 reference gives
			// 588/268, about 2.19.
			int sipHeight = 52;		// Actual size is consistently 52
			return (float)(screenHeight - sipHeight) / (float)(refHeight - sipHeight);
		}
		
		public static int ScaleX(int mapX)
		{
			// Convert.ToInt32 rounds to the nearest integer, with ties going to even. It throws on
			// infinite results, such as those from a zero reference size or a zero scale.
			return Convert.ToInt32(mapX * Coordinate.XScale);
		}
		
		public static int ScaleY(int mapY)
		{
			return Convert.ToInt32(mapY * Coordinate.YScale);
		}

		public static int ReverseScaleX(int screenX)
		{
			return Convert.ToInt32(screenX / Coordinate.XScale);
		}

		public static int ReverseScaleY(int screenY)
		{
			return Convert.ToInt32(screenY / Coordinate.YScale);
		}
	}
}
