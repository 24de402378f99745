using System.Windows.Forms;
using System.Drawing;

namespace PPCTablet.Client.UI
{
    /// <summary>
    /// Selection frame drawn around the mapped component. It is larger by one hotspot size on every
    /// side; pressing a hotspot band resizes, pressing inside moves.
    /// </summary>
    public class Handle : Control
    {
        #region FIELDS AND PROPERTIES
        private Component _mappedControl;
        #endregion

        //--- FIELDS and PROPERTIES ---//
        public int InitialX;
        public int InitialY;
        public bool LeftResizable;
        public bool RightResizable;
        public bool TopResizable;
        public bool BottomResizable;
        public bool Movable;
        public bool Pressed;

        public int GridX; //--- use only when SnappedToGrid is true ---//
        public int GridY; //--- use only when SnappedToGrid is true ---//
        public bool SnappedToGrid; // whether snapped to grid when re-sizing or re-locating

        //--- other fields ---//
        private Bitmap HotspotBitmap;               
        private int HotspotW;
        private int HotspotH;
        private Pen RedPen;

        private bool NeedsRefreshBackground;        // whether to refresh the entire screen at next painting
        private bool DecreasedSensitivity;          // whether decreased sensitivity or not

        public Handle()
        {
            //--- initialize the initial position, size, etc ---//
            this.Left = -10;
            this.Top = -10;
            this.Width = 5;
            this.Height = 5;

            //--- initalize other fields ---//
            _mappedControl = null;
            // If the hotspot bitmap fails to load, HotspotW and HotspotH stay 0. The frame then
            // matches the control exactly and no edge can start a resize.
            try
            {
                HotspotBitmap = new Bitmap(System.IO.Path.Combine(Global.AppFolder, "Hotspot.bmp"));
                HotspotW = HotspotBitmap.Width;
                HotspotH = HotspotBitmap.Height;
            }
            catch
            {
            }
            RedPen = new Pen(Color.Red);

            //--- some flags ---//
            NeedsRefreshBackground = true;
            DecreasedSensitivity = false;
        }

        #region PROPERTIES
        /// <summary>
        /// Setting this property brings the control and then the handle to the front, so the handle
        /// stays on top. Setting null throws.
        /// </summary>
        public Component MappedControl
        {
            set
            {
                _mappedControl = value;
                GetCoordinatesFromControl();

                //--- adjust Z-order and visual effects ---//
                _mappedControl.BringToFront();
                this.BringToFront();
                
                RefreshScreen();

            }

            get
            {
				return _mappedControl;				
			}
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Example: a control at Left 20 with Width 75 and 5-pixel hotspots gives a handle at Left
        /// 15 with Width 85.
        /// </summary>
        public void GetCoordinatesFromControl()
        {
            this.Left = _mappedControl.Left - HotspotW;
            this.Top = _mappedControl.Top - HotspotH;
            this.Width = _mappedControl.Width + HotspotW * 2;
            this.Height = _mappedControl.Height + HotspotH * 2;
            RefreshScreen();
        }

        /// <summary>
        /// Reverses GetCoordinatesFromControl, converting screen pixels back to profile units, and
        /// writes them through SetProperties, which marks the profile dirty.
        /// </summary>
        public void SetCoordinatesToControl()
        {
            int newX = Coordinate.ReverseScaleX(this.Left + HotspotW);
            int newY = Coordinate.ReverseScaleY(this.Top + HotspotH);
            int newW = Coordinate.ReverseScaleX(this.Width - HotspotW * 2); 
            int newH = Coordinate.ReverseScaleY(this.Height - HotspotH * 2);
            _mappedControl.SetProperties(newX, newY, newW, newH);
            _mappedControl.Refresh();
        }

        // no need to re-calculate real coordinates
        public void RefreshCoordinates()
        {
            GetCoordinatesFromControl(); 
            RefreshScreen();  
        }

        /// <summary>
        /// The handle is hidden while the parent repaints so old frame pixels are erased. Requires
        /// Parent to be set.
        /// </summary>
        private void RefreshScreen()
        {
            // explicitly hide the handle to avoid wiping
            this.Visible = false;
            
            // refresh the background
            this.Parent.Refresh(); 
            NeedsRefreshBackground = false;

            // show the handle again, so it new paints itself upon topologically bottomest control
            this.Visible = true;

            // Hiding ends the pointer grab, so a drag takes it again: the handle then gets the
            // moves and the mouse-up wherever the pointer goes.
            if (Pressed)
            {
                this.Capture = false;
                this.Capture = true;
            }
        }

        private void ResetRefreshFlag()
        {
            NeedsRefreshBackground = true;
        }

        /// <summary>
        /// This method allows a handle to simulate a mouse down event
        /// so the mapped control is dragged even the mouse is down
        /// on this control.
        /// </summary>
        /// <param name="x">relative to the mapped control</param>
        /// <param name="y">relative to the mapped control</param>
        public void InitializeQuickDrag(int x, int y)
        {
            this.Pressed = true;
            // The drag ignores movement until it passes 5 pixels, so a plain tap on a component
            // does not nudge it.
            DecreasedSensitivity = true;

            InitialX = x + HotspotW + this.Left;
            InitialY = y + HotspotH + this.Top; 

            LeftResizable = false;
            RightResizable = false;
            TopResizable = false;
            BottomResizable = false;
            Movable = true;
        }
        #endregion

        #region HANDLERS

        protected override void OnMouseDown(MouseEventArgs e)
        {
            //--- if already in midway of dragging, don't do anything, ---//
            //--- just let the mouse down event be handled by parent controls --//
            if (Pressed)
            {
                base.OnMouseDown(e);
                return;
            }

            //--- otherwise, ask capture, and initialize initial coordinates ---//
            Pressed = true;
            DecreasedSensitivity = false;

            int x = e.X;
            int y = e.Y;
			InitialX = x + this.Left; 
			InitialY = y + this.Top;

            // Bands are HotspotW or HotspotH pixels wide at each edge. A corner press sets two
            // flags, so it resizes in both directions.
            if( 0<= x && x <= (HotspotW-1))
                LeftResizable = true;
            else
                LeftResizable = false;

            if ((this.Width - HotspotW) <= x && x <= (this.Width - 1))
                RightResizable = true;
            else
                RightResizable = false;

            if (0 <= y && y <= (HotspotH - 1))
                TopResizable = true;
            else
                TopResizable = false;

            if ((this.Height - HotspotH) <= y && y <= (this.Height - 1))
                BottomResizable = true;
            else
                BottomResizable = false;

            if (LeftResizable == false && RightResizable == false &&
                TopResizable == false && BottomResizable == false)
                Movable = true;
            else
                Movable = false;

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Pressed) // still in pressing mode, need to do re-size/re-location
            {
                // The pointer in parent coordinates, so the deltas stay valid after the handle
                // itself moves (Mono hands some captured moves over in the parent's coordinates).
                Point pointer = Parent.PointToClient(MousePosition);
                int newX = pointer.X;
                int newY = pointer.Y;

                if (SnappedToGrid)
                    RepositionHandleSnapped(newX, newY);
                else
                    RepositionHandleRegular(newX, newY);
                this.Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Pressed = false;

            //--- refresh the parent screen ---//
            this.Visible = false;   // turn off visibility temporarily for the sake of refreshing background
            // The new geometry is committed to the control and the XML only on release; moves
            // during the drag change just the handle.
            SetCoordinatesToControl();
            this.Parent.Refresh();
            NeedsRefreshBackground = false;

            this.Visible = true;
            
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The deltas are measured from the last snap point. Edges snap to multiples of GridX and
        /// GridY in the control's own coordinates, i.e. with the hotspot offset removed.
        /// </summary>
        private void RepositionHandleSnapped(int newX, int newY)
        {

            int deltaX = newX - InitialX;
            int deltaY = newY - InitialY;

            // decrease sensitivity by initial movement
            if (DecreasedSensitivity)
            {
                // The dead zone is the distance, so a move in any direction past 5 pixels ends it.
                if (System.Math.Abs(deltaX) <= 5 && System.Math.Abs(deltaY) <= 5) 
                    return;
                else 
                    DecreasedSensitivity = false;
            }

            // save current coordinates
            int oldLeft = this.Left;
            int oldWidth = this.Width;
            int oldTop = this.Top;
            int oldHeight = this.Height;

            if (this.Movable)
            {
                // Example: GridX 10, HotspotW 5, oldLeft 15 and deltaX 7 give the control edge
                // 20+7=27, which snaps to 30, so Left becomes 25.
                this.Left = Snapper.SnapXCoordinate(oldLeft + HotspotW + deltaX, GridX) - HotspotW;
                this.Top = Snapper.SnapYCoordinate(oldTop + HotspotH + deltaY, GridY) - HotspotH;
            }
            else
            {
                // NOTE: make sure that the right hand of the control is 
                // measured in 0-based system
                // i.e. width = 10 implies the index of the last right pixel is 9
                if (LeftResizable)
                {
                    this.Left =  Snapper.SnapXCoordinate(oldLeft + HotspotW + deltaX, GridX) - HotspotW;
                    this.Width -= this.Left - oldLeft;
                }
                else if (RightResizable)
                {
                    // The right edge is the index of the last pixel, Left+Width-1; the hotspot
                    // width is moved inside before snapping and added back after.
                    int oldRight = oldLeft + (oldWidth-1);
                    int newRight =
                        Snapper.SnapXCoordinate(oldRight - HotspotW + deltaX, GridX) + HotspotW;
                    this.Width += newRight - oldRight;
                }

                if (TopResizable)
                {
                    this.Top = Snapper.SnapYCoordinate(oldTop + HotspotH + deltaY, GridY) - HotspotH;
                    this.Height -= this.Top - oldTop;
                }
                else if (BottomResizable)
                {
                    int oldBottom = oldTop + (oldHeight-1);
                    int newBottom =
                        Snapper.SnapYCoordinate(oldBottom - HotspotH + deltaY, GridY) + HotspotH;
                    this.Height += newBottom - oldBottom;
                }
            }

            // InitialX/Y move only when the frame actually changed. Adding the snap remainder
            // keeps small moves from being lost when a snap does not cross a grid line.
            if (this.Left != oldLeft || this.Width != oldWidth)
                InitialX = newX + Snapper.DeltaXSnapped;
            if (this.Top != oldTop || this.Height != oldHeight)
                InitialY = newY + Snapper.DeltaYSnapped;
        }

        /// <summary>
        /// Applies the raw delta since the last move. Nothing limits Width or Height, so dragging
        /// one edge past the other can make them zero or negative.
        /// </summary>
        private void RepositionHandleRegular(int newX, int newY)
        {

            int deltaX = newX - InitialX;
            int deltaY = newY - InitialY;

            // decrease sensitivity by initial movement
            if (DecreasedSensitivity)
            {
                if (System.Math.Abs(deltaX) <= 5 && System.Math.Abs(deltaY) <= 5) return;
                else DecreasedSensitivity = false;
            }

            if (this.Movable)
            {
                this.Left += deltaX;
                this.Top += deltaY;
            }
            else
            {
                if (LeftResizable)
                {
                    this.Left += deltaX;
                    this.Width -= deltaX;
                }
                else if (RightResizable)
                {
                    this.Width += deltaX;
                }

                if (TopResizable)
                {
                    this.Top += deltaY;
                    this.Height -= deltaY;
                }
                else if (BottomResizable)
                {
                    this.Height += deltaY;
                }
            }
            InitialX = newX;
            InitialY = newY;
        }

        /// <summary>
        /// Paints alternate: a full background refresh, then a border-only paint that sets the
        /// refresh flag again for the next paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // check if it should first refresh background to hide previous drawings
            if (NeedsRefreshBackground)
                RefreshScreen();
            else
            {
                // just paint the handle borders w/o refreshing background
                PaintHandleBorders(e);
                ResetRefreshFlag();
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty so the handle does not erase the controls under it; only the frame is drawn.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }
        #endregion

        #region METHODS
        private void PaintHandleBorders(PaintEventArgs e)
        {
            int clientWidth = this.ClientSize.Width;
            int clientHeight = this.ClientSize.Height;

            //--- if bitmap is loaded and it is not in pressing mode, append handles ---//
            if (HotspotBitmap != null &&  !Pressed)
            {
      
                // Eight hotspots at the corners and edge midpoints. Example: a 100-pixel width
                // with a 5-pixel hotspot gives columns 0, 48 and 95.
                int col1 = 0;
                int col2 = clientWidth/2-HotspotW/2;
                int col3 = clientWidth - HotspotW;
                int row1 = 0;
                int row2 = clientHeight/2 - HotspotH/2;
                int row3 = clientHeight - HotspotH; 

                e.Graphics.DrawImage(HotspotBitmap, col1, row1);
                e.Graphics.DrawImage(HotspotBitmap, col1, row2);
                e.Graphics.DrawImage(HotspotBitmap, col1, row3);
                e.Graphics.DrawImage(HotspotBitmap, col2, row1);
                e.Graphics.DrawImage(HotspotBitmap, col2, row3);
                e.Graphics.DrawImage(HotspotBitmap, col3, row1);
                e.Graphics.DrawImage(HotspotBitmap, col3, row2);
                e.Graphics.DrawImage(HotspotBitmap, col3, row3);
            }

            //--- draw out the four red hard borders ---//
            e.Graphics.DrawRectangle(RedPen, HotspotW, HotspotH, 
                clientWidth-1-HotspotW*2, clientHeight-1-HotspotH*2);
        }
        #endregion
    }
}
