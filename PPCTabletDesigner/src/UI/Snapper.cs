/*
 * Rounds coordinates to the nearest grid multiple and keeps, in static fields, how far the last X
 * and Y snaps moved the value; Handle reads these right after snapping.
 */
using System;

namespace PPCTablet.Client.UI
{
    public class Snapper
    {
        public static int DeltaXSnapped;
        public static int DeltaYSnapped;

        private static int SnapCoordinate(int coordinate, int gridSize) 
        { 
            // Decimal Math.Round rounds halves to even: on grid 10, 15 gives 1.5, which becomes 2
            // and so 20, and 25 gives 2.5, which also becomes 2 and so 20. A zero grid throws
            // DivideByZeroException.
            return (int)(Math.Round(coordinate / (decimal)gridSize) * gridSize);
        }

        public static int SnapXCoordinate(int x, int gridX) 
        { 
            int newVal = SnapCoordinate(x, gridX);
            // The shift is the snapped value minus the input; for example, 23 on grid 10 snaps to
            // 20 and gives -3.
            DeltaXSnapped = newVal - x;
            return newVal;
        }

        public static int SnapYCoordinate(int y, int gridY) 
        {            
            int newVal = SnapCoordinate(y, gridY);
            DeltaYSnapped = newVal - y;
            return newVal;
        }
    }
}
