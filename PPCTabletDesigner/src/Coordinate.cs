using System;
using System.Windows.Forms;

namespace PPCTablet.Client
{
	/// <summary>
	/// Coordinate encapsulates all the information on how to transform map coordinates
	/// to screen coordinates.
	/// </summary>
	public class Coordinate
	{	
		public static float XScale;
		public static float YScale;
		public static string Mode;

		//static class
		private Coordinate() {}
		
		/// <summary>
		/// Scale is only recomputed while a workspace is active; otherwise the previous XScale and
		/// YScale stay.
		/// </summary>
		public static void SetParameters()
		{
			int s_Width=Screen.PrimaryScreen.Bounds.Width;
			int s_Height=Screen.PrimaryScreen.Bounds.Height;
			
			// determine the scale factor
			if(Global.ActiveWorkSpace!=null)
			{
				int refWidth=Global.ActiveWorkSpace.ReferenceWidth;
				int refHeight=Global.ActiveWorkSpace.ReferenceHeight;

				// For example a 240 wide screen and a 320 reference width give 0.75.
				XScale=(float)s_Width/(float)refWidth;
				YScale=CalculateYScaleFactor(s_Height, refHeight);
			}
			
			// determine the mode
			Coordinate.Mode= (s_Width>s_Height)? "landscape":"portrait";
		}

		public static void SetParameters(int refWidth, int refHeight)
		{
			int s_Width=Screen.PrimaryScreen.Bounds.Width;
			int s_Height=Screen.PrimaryScreen.Bounds.Height;


			// determine the scale factor
			XScale=(float)s_Width/(float)refWidth;
			YScale=CalculateYScaleFactor(s_Height, refHeight);
			
			
			// determine the mode
			Coordinate.Mode= (s_Width>s_Height)? "landscape":"portrait";
		}

		
		
		
		/// <summary>
		/// 52 pixels are left out of both heights before scaling: 320 against 372 gives 268/320 =
		/// 0.8375. A reference height of 52 divides by zero.
		/// </summary>
		public static float CalculateYScaleFactor(int screenHeight, int refHeight)
		{
			return (float)(screenHeight-52)/(float)(refHeight-52);
		}

		public static int ScaleX(int mapX)
		{
			// Convert.ToInt32 rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
			return Convert.ToInt32(mapX*XScale);
		}

		// scales the y value
		public static int ScaleY(int mapY)
		{
			return Convert.ToInt32(mapY*YScale);
		}

		public static int ReverseScaleX(int screenX)
		{
			// Rounding both ways means a round trip need not return the starting value.
			return Convert.ToInt32(screenX/XScale);
		}

		public static int ReverseScaleY(int screenY)
		{
			return Convert.ToInt32(screenY/YScale);
		}

	}
}
