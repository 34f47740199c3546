/*
 * Lets a user mark a rectangle on an image, either by dragging handles on a scaled preview or by
 * typing edge values. The rectangle is kept twice: mX1/mX2 in image pixels against mMax, and
 * mdX1/mdX2 in preview pixels against mClientMax, and each edit converts one set into the other by
 * scaling. Mouse handlers change the preview points and derive the image points, while the text
 * boxes hold image values that are applied only on Enter. UpdateRectangleSelector renders the
 * preview, and each applied change raises RectangleChanged. A caller sets BackgroundBitmap or
 * calls Init, then calls UpdateRectangleSelector; inside the control it is called only after drags
 * and Enter.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace bgapiViewer
{
    public class RectangleSelector : UserControl
    {
        /// <summary>
        /// Raised with empty EventArgs after each applied change: on every mouse move during a
        /// drag, once more on mouse up, and on Enter in any edge box. Handlers read the new values
        /// through the Target properties.
        /// </summary>
        public event EventHandler RectangleChanged;
        /// <summary>
        /// Takes ownership of the given bitmap: the previous one is disposed when replaced and the
        /// current one in Dispose, so a caller must not dispose or reuse a bitmap once handed over.
        /// A non-null bitmap sets the image size and pulls the rectangle inside it; null only
        /// clears the field. Nothing is drawn here; the preview points are recomputed on the next
        /// UpdateRectangleSelector.
        /// </summary>
        public Bitmap BackgroundBitmap
        {
            set
            {
                if (mBackgroundBitmap != null)
                    mBackgroundBitmap.Dispose();
                mBackgroundBitmap = value;
                if (mBackgroundBitmap != null)
                {
                    mMax = new Size(mBackgroundBitmap.Width, mBackgroundBitmap.Height);
                    bInitDrawPoints = true;
                    // The top-left corner is reset to 0 when it lies at or past the edge, while
                    // the bottom-right one is clamped to the size itself, since mX2 is an
                    // exclusive edge that may equal the width. Writing a box's text also runs its
                    // TextChanged handler, which refreshes the pending value.
                    if (mX1.X >= mBackgroundBitmap.Width)
                    {
                        mX1.X = 0;
                        textBox_left.Text = mX1.X.ToString();
                    }
                    if (mX1.Y >= mBackgroundBitmap.Height)
                    {
                        mX1.Y = 0;
                        textBox_top.Text = mX1.Y.ToString();
                    }
                    if (mX2.X > mBackgroundBitmap.Width)
                    {
                        mX2.X = mBackgroundBitmap.Width;
                        textBox_right.Text = mX2.X.ToString();
                    }
                    if (mX2.Y > mBackgroundBitmap.Height)
                    {
                        mX2.Y = mBackgroundBitmap.Height;
                        textBox_bottom.Text = mX2.Y.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Width and height are the differences of the corners, so mX2 is one past the last pixel:
        /// mX1 (0,0) and mX2 (1024,768) give a 1024x768 rectangle.
        /// </summary>
        public Rectangle TargetRectangle
        {
            get
            {
                return new Rectangle(mX1.X, mX1.Y, mX2.X - mX1.X, mX2.Y - mX1.Y);
            }
        }

        public int TargetLeft
        {
            get { return mX1.X; }
        }
        public int TargetTop
        {
            get { return mX1.Y; }
        }
        public int TargetRight
        {
            get { return mX2.X; }
        }
        public int TargetBottom
        {
            get { return mX2.Y; }
        }

        public int TargetX
        {
            get { return mX1.X; }
        }
        public int TargetY
        {
            get { return mX1.Y; }
        }

        public int TargetWidth
        {
            get { return mX2.X - mX1.X; }
        }
        public int TargetHeight
        {
            get { return mX2.Y - mX1.Y; }
        }

        /// <summary>
        /// Image size in pixels that mX1/mX2 are measured against.
        /// </summary>
        public Size ImageSize { get { return mMax; } }
        #region Fields

        /// <summary>
        /// Drag mode; MouseDown sets at most one of these and MouseUp clears them.
        /// </summary>
        bool bDragTopLeft = false;
        bool bDragBottomRight = false;
        bool bDragBox = false;

        /// <summary>
        /// When set, the next UpdateRectangleSelector recomputes the preview points from the image
        /// points.
        /// </summary>
        bool bInitDrawPoints = true;

        /// <summary>
        /// Rectangle corners in image pixels; mX2 is exclusive.
        /// </summary>
        Point mX1 = new Point(0, 0);
        Point mX2 = new Point(1024, 768);
        Size mMax = new Size(1024, 768);

        /// <summary>
        /// Same corners in preview pixels, relative to the drawable area inside the 5-pixel margin
        /// of panel1, ranging from 0 to mClientMax.
        /// </summary>
        Point mdX1 = new Point(0, 0);
        Point mdX2 = new Point(0, 0);

        /// <summary>
        /// Where inside a 10x10 handle box the mouse grabbed it, so the handle keeps that grip
        /// while dragging instead of jumping to the cursor.
        /// </summary>
        Point mdX1Off = new Point(0, 0);
        Point mdX2Off = new Point(0, 0);

        /// <summary>
        /// Values parsed from the edge boxes on every edit; they reach the rectangle only when
        /// Enter is pressed.
        /// </summary>
        int mLeft = 0, mTop = 0, mRight = 0, mBottom = 0;
        /// <summary>
        /// Size of the drawable preview area that the preview points are scaled to.
        /// </summary>
        Size mClientMax = new Size(0, 0);

        /// <summary>
        /// Mouse position at the previous box-drag event; a box drag moves by the change since
        /// then.
        /// </summary>
        Point mLastDragPoint = new Point();

        /// <summary>
        /// Last text in each box that passed the digit check, restored when a non-digit is typed.
        /// </summary>
        string mOldLeft, mOldTop, mOldRight, mOldBottom;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel outerpanel;
        private System.Windows.Forms.TextBox textBox_left;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_top;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_right;
        private System.Windows.Forms.TextBox textBox_bottom;
        private System.Windows.Forms.Label label4;


        // Declare the components container.
        System.ComponentModel.IContainer components = null;

        #endregion

        #region Methods
        /// <summary>
        /// Shows the default corners in the boxes; these assignments run each TextChanged handler,
        /// which fills mLeft..mBottom and the saved texts.
        /// </summary>
        public RectangleSelector()
        {
            InitializeComponent();
            textBox_left.Text = mX1.X.ToString();
            textBox_top.Text = mX1.Y.ToString();
            textBox_right.Text = mX2.X.ToString();
            textBox_bottom.Text = mX2.Y.ToString();
            mOldCursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Selects the whole image of the given size; a size with a zero side is ignored, so later
        /// scaling never divides by zero.
        /// </summary>
        public void Init(Size imgsize)
        {
            if (imgsize.Height != 0 &&
                imgsize.Width != 0)
            {
                mMax = imgsize;
                mX1 = new Point(0, 0);
                mX2 = new Point(mMax);


                // Window
                textBox_left.Text = mX1.X.ToString();
                textBox_top.Text = mX1.Y.ToString();
                textBox_right.Text = mX2.X.ToString();
                textBox_bottom.Text = mX2.Y.ToString();
                bInitDrawPoints = true;
            }
        }

        /// <summary>
        /// Accepts the corners only when the end lies strictly right of and below the start; they
        /// are not checked against the image size.
        /// </summary>
        public void Init(Point pStart, Point pEnd)
        {
            if (pEnd.X > pStart.X &&
                pEnd.Y > pStart.Y)
            {
                mMax = ImageSize;
                mX1 = pStart;
                mX2 = pEnd;

                // Window
                textBox_left.Text = mX1.X.ToString();
                textBox_top.Text = mX1.Y.ToString();
                textBox_right.Text = mX2.X.ToString();
                textBox_bottom.Text = mX2.Y.ToString();
                bInitDrawPoints = true;
            }
        }

        /// <summary>
        /// Lays out and paints the preview. panel1 is sized and centered in outerpanel to fit the
        /// bitmap with a 5-pixel margin, an off-screen bitmap is composed with background, image,
        /// frame, rectangle edges and two handles, and it is then copied onto panel1 in one draw.
        /// Nothing is drawn while no bitmap is set.
        /// </summary>
        public void UpdateRectangleSelector()
        {
            // Overlapping calls are serialized by locking panel1.
            lock (panel1)
            {
                // 디스플레이 해상도에 따른 패널, 이미지 사이즈 결정
                int ADD_SIZE = 5;
                Pen pen = new Pen(Color.Black, 1);
                Rectangle dr = new Rectangle(4, 4, panel1.ClientRectangle.Width - 9, panel1.ClientRectangle.Height - 9);
                Rectangle layout_rect = new Rectangle();

                if (mBackgroundBitmap != null)
                {
                    // Scales down only when the image plus both margins does not fit. Example: a
                    // 2000x1000 image in a 400x300 outerpanel gives rw 5 and rh 3.33; the width
                    // ratio wins, so the panel becomes 400 by (int)(1000/5+0.5) = 200 and is
                    // centered at Y 150-100 = 50. The 11-pixel minimum leaves room for both
                    // margins and one image pixel.
                    if (mBackgroundBitmap.Width + (ADD_SIZE * 2) > outerpanel.Width ||
                        mBackgroundBitmap.Height + (ADD_SIZE * 2) > outerpanel.Height)
                    {
                        double rw, rh;
                        rw = ((double)mBackgroundBitmap.Width) / outerpanel.Width;
                        rh = ((double)mBackgroundBitmap.Height) / outerpanel.Height;
                        if (rw > rh)
                        {
                            layout_rect.Height = Math.Max((int)(mBackgroundBitmap.Height / rw + 0.5), 2 * ADD_SIZE + 1);
                            layout_rect.Width = outerpanel.Width;
                            layout_rect.X = 0;
                            layout_rect.Y = outerpanel.Height / 2 - layout_rect.Height / 2;
                        }
                        else
                        {
                            layout_rect.Width = Math.Max((int)(mBackgroundBitmap.Width / rh + 0.5), 2 * ADD_SIZE + 1);
                            layout_rect.Height = outerpanel.Height;
                            layout_rect.X = outerpanel.Width / 2 - layout_rect.Width / 2;
                            layout_rect.Y = 0;
                        }
                        dr = new Rectangle(ADD_SIZE, ADD_SIZE, panel1.ClientRectangle.Width - (ADD_SIZE * 2), panel1.ClientRectangle.Height - (ADD_SIZE * 2));
                    }
                    else
                    {
                        // Smaller images are drawn 1:1: a 100x80 image in a 400x300 outerpanel
                        // gives a 110x90 panel at (145,105) with the image placed at (5,5).
                        layout_rect.Width = mBackgroundBitmap.Width + (2 * ADD_SIZE);
                        layout_rect.Height = mBackgroundBitmap.Height + (2 * ADD_SIZE);
                        layout_rect.X = outerpanel.Width / 2 - layout_rect.Width / 2;
                        layout_rect.Y = outerpanel.Height / 2 - layout_rect.Height / 2;
                        dr = new Rectangle(ADD_SIZE, ADD_SIZE, mBackgroundBitmap.Width, mBackgroundBitmap.Height);
                    }

                    panel1.Width = layout_rect.Width;
                    panel1.Height = layout_rect.Height;
                    panel1.Location = new Point(layout_rect.Left, layout_rect.Top);

                    if (mOffScreenBmp != null)
                        mOffScreenBmp.Dispose();
                    mOffScreenBmp = new System.Drawing.Bitmap(panel1.ClientRectangle.Width, panel1.ClientRectangle.Height);
                    mOffScreenDC = Graphics.FromImage(mOffScreenBmp);
                    // The background is the control color at alpha 100, drawn before the image
                    // goes over it.
                    using (SolidBrush backBrush = new SolidBrush(Color.FromArgb(100, this.BackColor)))
                        mOffScreenDC.FillRectangle(backBrush, new Rectangle(0, 0, panel1.ClientRectangle.Width, panel1.ClientRectangle.Height));
                    // Any exception from drawing the image is swallowed, so the frame and handles
                    // are still drawn.
                    try
                    {
                        mOffScreenDC.DrawImage(mBackgroundBitmap, dr, 0, 0, mBackgroundBitmap.Width, mBackgroundBitmap.Height, GraphicsUnit.Pixel);
                    }
                    catch
                    {
                    }

                    Size drawableSize;
                    drawableSize = new Size(panel1.Width - 2 * ADD_SIZE, panel1.Height - 2 * ADD_SIZE);
                    // A panel that changed size forces the preview points to be rescaled.
                    if (drawableSize != mClientMax)
                        bInitDrawPoints = true;

                    if (bInitDrawPoints)
                    {
                        mClientMax = drawableSize;
                        // Image to preview with rounding. Example: image width 2000, drawable
                        // width 390, mX1.X 500 gives 390*500/2000+0.5 = 98.
                        mdX1.X = (int)((double)mClientMax.Width * mX1.X / mMax.Width + 0.5);
                        mdX1.Y = (int)((double)mClientMax.Height * mX1.Y / mMax.Height + 0.5);
                        mdX2.X = (int)((double)mClientMax.Width * mX2.X / mMax.Width + 0.5);
                        mdX2.Y = (int)((double)mClientMax.Height * mX2.Y / mMax.Height + 0.5);
                        bInitDrawPoints = false;
                    }

                    int handleRadius = 5;
                    int alpha = 128;

                    // Draw rect...
                    Point r1 = new Point(mdX1.X + ADD_SIZE, mdX1.Y + ADD_SIZE);
                    // The other corners; the right and bottom sides sit at mdX2 minus one plus the
                    // margin because mdX2 is exclusive, so mdX2.X 390 puts the right side at x
                    // 394, the last drawable pixel.
                    Point r2 = new Point(mdX2.X + ADD_SIZE - 1, mdX1.Y + ADD_SIZE);
                    Point r3 = new Point(mdX2.X + ADD_SIZE - 1, mdX2.Y + ADD_SIZE - 1);
                    Point r4 = new Point(mdX1.X + ADD_SIZE, mdX2.Y + ADD_SIZE - 1);

                    // The gradient brush runs from r1 to r3, so the edges are drawn only when
                    // those corners differ.
                    if (r1 != r3)
                    {
                        LinearGradientBrush br1 = new LinearGradientBrush(r1, r3, Color.FromArgb(alpha, Color.Blue), Color.FromArgb(alpha, Color.Red));
                        Pen pen1 = new Pen(br1, 1);

                        // A black frame just outside the drawable area, one pixel into the margin
                        // on each side.
                        mOffScreenDC.DrawRectangle(pen, new Rectangle(ADD_SIZE - 1, ADD_SIZE - 1, panel1.Width - 2 * ADD_SIZE + 1, panel1.Height - 2 * ADD_SIZE + 1));

                        // Each edge stops handleRadius pixels short of the corner that carries a handle, so
                        // lines do not cross the handle circles.
                        mOffScreenDC.DrawLine(pen1, new Point(r1.X + handleRadius, r1.Y), r2);
                        mOffScreenDC.DrawLine(pen1, r2, new Point(r3.X, r3.Y - handleRadius));
                        mOffScreenDC.DrawLine(pen1, new Point(r3.X - handleRadius, r3.Y), r4);
                        mOffScreenDC.DrawLine(pen1, r4, new Point(r1.X, r1.Y + handleRadius));
                        pen1.Dispose();
                        br1.Dispose();
                    }

                    // Draw selector 1...
                    Pen guidePen = new Pen(Color.FromArgb(alpha, Color.Black), 1);
                    Pen selectPen1 = new Pen(Color.FromArgb(220, Color.Red), 1);
                    Pen selectPen2 = new Pen(Color.FromArgb(220, Color.Blue), 1);

                    SolidBrush fillBrush = new SolidBrush(Color.FromArgb(alpha, Color.Blue));
                    // The 10x10 circle at mdX1 is centered on r1, the top-left corner, and covers
                    // the same box that MouseDown and MouseMove hit-test.
                    Rectangle r = new Rectangle(mdX1, new Size(handleRadius * 2, handleRadius * 2));
                    mOffScreenDC.DrawEllipse(selectPen2, r);
                    mOffScreenDC.FillEllipse(fillBrush, r);
                    fillBrush.Dispose();

                    // Draw selector 2...
                    fillBrush = new SolidBrush(Color.FromArgb(alpha, Color.Red));
                    // Shifted by one pixel up and left of the hit box at mdX2, so the circle
                    // centers on r3, the drawn bottom-right corner.
                    r = new Rectangle(new Point(mdX2.X - 1, mdX2.Y - 1), new Size(handleRadius * 2, handleRadius * 2));
                    mOffScreenDC.DrawEllipse(selectPen1, r);
                    mOffScreenDC.FillEllipse(fillBrush, r);
                    fillBrush.Dispose();
                    guidePen.Dispose();
                    selectPen1.Dispose();
                    selectPen2.Dispose();

                    // The off-screen Graphics is released after each frame; mOffScreenBmp is kept
                    // until the next redraw or Dispose.
                    mOffScreenDC.Dispose();

                    // The finished frame reaches the panel in a single DrawImage, so the panel
                    // shows only complete frames.
                    Graphics g2 = panel1.CreateGraphics();
                    g2.DrawImage(mOffScreenBmp, 0, 0);
                    g2.Dispose();
                }
                pen.Dispose();
            }
        }

        /// <summary>
        /// Rescales the preview points with truncating integer math when the control resizes;
        /// skipped while the image size has a zero side.
        /// </summary>
        private void RectangleSelector_SizeChanged(object sender, System.EventArgs e)
        {
            if (mMax.Height != 0 &&
                mMax.Width != 0)
            {
                mClientMax = new Size(panel1.ClientRectangle.Width - 11, panel1.ClientRectangle.Height - 11);
                mdX1.X = mClientMax.Width * mX1.X / mMax.Width;
                mdX1.Y = mClientMax.Height * mX1.Y / mMax.Height;
                mdX2.X = mClientMax.Width * mX2.X / mMax.Width;
                mdX2.Y = mClientMax.Height * mX2.Y / mMax.Height;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Hit-tests in panel1 coordinates against 10x10 boxes starting at each preview corner. The
        /// bottom-right handle is tested first, so it wins when the handles overlap on a tiny
        /// rectangle; a press inside the rectangle but off both handles starts a box drag, and
        /// anywhere else nothing happens.
        /// </summary>
        private void panel1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Rectangle rd1 = new Rectangle(mdX1, new Size(10, 10));
            Rectangle rd2 = new Rectangle(mdX2, new Size(10, 10));
            Rectangle rda = new Rectangle(mdX1.X, mdX1.Y, mdX2.X - mdX1.X, mdX2.Y - mdX1.Y);

            if (rd2.Contains(e.Location))
            {
                bDragBottomRight = true;

                // Grab offset inside the handle box, subtracted from the pointer on each move.
                mdX2Off.X = e.Location.X - rd2.Location.X;
                mdX2Off.Y = e.Location.Y - rd2.Location.Y;
            }
            else if (rd1.Contains(e.Location))
            {
                bDragTopLeft = true;

                mdX1Off.X = e.Location.X - rd1.Location.X;
                mdX1Off.Y = e.Location.Y - rd1.Location.Y;
            }
            else if (rda.Contains(e.Location))
            {
                mLastDragPoint = e.Location;
                bDragBox = true;
            }
        }

        /// <summary>
        /// Ends the drag, converts the final preview points back to image pixels and raises
        /// RectangleChanged once more.
        /// </summary>
        private void panel1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (bDragTopLeft)
            {
                bDragTopLeft = false;
                // Integer division truncates, so a round trip can shift a value: preview 98 with
                // drawable width 390 and image width 2000 gives 98*2000/390 = 502, not the 500 it
                // came from.
                mX1.X = mdX1.X * mMax.Width / mClientMax.Width;
                mX1.Y = mdX1.Y * mMax.Height / mClientMax.Height;

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
            if (bDragBottomRight)
            {
                bDragBottomRight = false;
                mX2.X = mdX2.X * mMax.Width / mClientMax.Width;
                mX2.Y = mdX2.Y * mMax.Height / mClientMax.Height;

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
            if (bDragBox)
            {
                bDragBox = false;
                mX1.X = mdX1.X * mMax.Width / mClientMax.Width;
                mX1.Y = mdX1.Y * mMax.Height / mClientMax.Height;
                mX2.X = mdX2.X * mMax.Width / mClientMax.Width;
                mX2.Y = mdX2.Y * mMax.Height / mClientMax.Height;

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
        }
        Cursor mOldCursor;
        /// <summary>
        /// Sets the cursor from hover or drag state, then for an active drag updates the preview
        /// points, derives the image points, refreshes the boxes, redraws and raises
        /// RectangleChanged, on every move event.
        /// </summary>
        private void panel1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int x, y;

            Rectangle rd1 = new Rectangle(mdX1, new Size(10, 10));
            Rectangle rd2 = new Rectangle(mdX2, new Size(10, 10));
            Rectangle rda = new Rectangle(mdX1.X, mdX1.Y, mdX2.X - mdX1.X, mdX2.Y - mdX1.Y);

            // Hand over a handle or while dragging one, SizeAll inside the rectangle or while box
            // dragging, otherwise the cursor saved in the constructor.
            if (rd2.Contains(e.Location) || bDragBottomRight) Cursor.Current = System.Windows.Forms.Cursors.Hand; 
            else if (rd1.Contains(e.Location) || bDragTopLeft) Cursor.Current = System.Windows.Forms.Cursors.Hand; 
            else if (rda.Contains(e.Location) || bDragBox) Cursor.Current = System.Windows.Forms.Cursors.SizeAll; 
            else Cursor.Current = this.mOldCursor;

            if (bDragTopLeft)
            {
                // The top-left handle stays between 0 and one pixel before the bottom-right one,
                // so the rectangle never becomes empty: with mdX2.X 98, a pointer at 120 gives
                // mdX1.X 97.
                x = e.Location.X - mdX1Off.X;
                if (x < 0)
                    mdX1.X = 0;
                else if (x > mdX2.X - 1)
                    mdX1.X = mdX2.X - 1;
                else
                    mdX1.X = x;

                y = e.Location.Y - mdX1Off.Y;
                if (y < 0)
                    mdX1.Y = 0;
                else if (y > mdX2.Y - 1)
                    mdX1.Y = mdX2.Y - 1;
                else
                    mdX1.Y = y;



                mX1.X = mdX1.X * mMax.Width / mClientMax.Width;
                mX1.Y = mdX1.Y * mMax.Height / mClientMax.Height;
                textBox_left.Text = mX1.X.ToString();
                textBox_top.Text = mX1.Y.ToString();

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
            if (bDragBottomRight)
            {
                // The bottom-right handle stays between one pixel past the top-left one and the
                // edge of the drawable area.
                x = e.Location.X - mdX2Off.X;
                if (x < mdX1.X + 1)
                    mdX2.X = mdX1.X + 1;
                else if (x > mClientMax.Width)
                    mdX2.X = mClientMax.Width;
                else
                    mdX2.X = x;


                y = e.Location.Y - mdX2Off.Y;
                if (y < mdX1.Y + 1)
                    mdX2.Y = mdX1.Y + 1;
                else if (y > mClientMax.Height)
                    mdX2.Y = mClientMax.Height;
                else
                    mdX2.Y = y;



                mX2.X = mdX2.X * mMax.Width / mClientMax.Width;
                mX2.Y = mdX2.Y * mMax.Height / mClientMax.Height;
                textBox_right.Text = mX2.X.ToString();
                textBox_bottom.Text = mX2.Y.ToString();

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
            // Moves both corners by the pointer change since the last event while keeping width
            // and height; a side that would leave the drawable area is pinned to its edge and the
            // other side follows. Example: mdX1.X 10, mdX2.X 110 and a move of -15 give left -5,
            // so mdX1.X becomes 0 and mdX2.X 100.
            if (bDragBox)
            {
                int left, right, dx;
                left = mdX1.X + e.Location.X - mLastDragPoint.X;
                right = mdX2.X + e.Location.X - mLastDragPoint.X;
                dx = mdX2.X - mdX1.X;
                if (left < 0)
                {
                    mdX1.X = 0;
                    mdX2.X = dx;
                }
                else if (right > mClientMax.Width)
                {
                    mdX2.X = mClientMax.Width;
                    mdX1.X = mdX2.X - dx;
                }
                else
                {
                    mdX1.X = left;
                    mdX2.X = right;
                }


                int top, bottom, dy;
                top = mdX1.Y + e.Location.Y - mLastDragPoint.Y;
                bottom = mdX2.Y + e.Location.Y - mLastDragPoint.Y;
                dy = mdX2.Y - mdX1.Y;
                if (top < 0)
                {
                    mdX1.Y = 0;
                    mdX2.Y = dy;
                }
                else if (bottom > mClientMax.Height)
                {
                    mdX2.Y = mClientMax.Height;
                    mdX1.Y = mdX2.Y - dy;
                }
                else
                {
                    mdX1.Y = top;
                    mdX2.Y = bottom;

                }

                // Stored on every move, pinned ones included, so the next move applies only its
                // own change.
                mLastDragPoint = e.Location;
                mX1.X = mdX1.X * mMax.Width / mClientMax.Width;
                mX1.Y = mdX1.Y * mMax.Height / mClientMax.Height;
                mX2.X = mdX2.X * mMax.Width / mClientMax.Width;
                mX2.Y = mdX2.Y * mMax.Height / mClientMax.Height;
                textBox_right.Text = mX2.X.ToString();
                textBox_bottom.Text = mX2.Y.ToString();
                textBox_left.Text = mX1.X.ToString();
                textBox_top.Text = mX1.Y.ToString();

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Keeps the box to digits: when any other character appears, the last accepted text is
        /// restored and the caret moved back one place, and setting Text runs this handler again
        /// with that text. Empty text or a number too large for int parses to 0 through the catch.
        /// The value is only stored here; Enter applies it.
        /// </summary>
        private void textBox_left_TextChanged(object sender, System.EventArgs e)
        {
            int selStart = this.textBox_left.SelectionStart;
            int selLength = this.textBox_left.SelectionLength;
            if (this.textBox_left.Text.Length > 0)
            {
                for (int i = 0; i < this.textBox_left.Text.Length; i++)
                {
                    if (!(this.textBox_left.Text[i] >= '0' && this.textBox_left.Text[i] <= '9'))
                    {
                        this.textBox_left.Text = mOldLeft;
                        this.textBox_left.SelectionStart = selStart - 1;
                        this.textBox_left.SelectionLength = selLength;
                        break;
                    }
                }
            }

            try
            {
                mLeft = Convert.ToInt32(this.textBox_left.Text);
            }
            catch
            {
                mLeft = 0;
            }

            mOldLeft = this.textBox_left.Text;
        }

        /// <summary>
        /// On Enter, applies the typed left edge, capped one pixel below the right edge; no lower
        /// check is made because only digits can be typed. The preview point is recomputed with
        /// truncation before the redraw.
        /// </summary>
        private void textBox_left_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                if (mLeft > mX2.X - 1)
                {
                    mX1.X = mX2.X - 1;
                    textBox_left.Text = mX1.X.ToString();
                }
                else
                    mX1.X = mLeft;

                mdX1.X = mClientMax.Width * mX1.X / mMax.Width;

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Same digit filter and parse as the left box, for the top value.
        /// </summary>
        private void textBox_top_TextChanged(object sender, System.EventArgs e)
        {
            int selStart = this.textBox_top.SelectionStart;
            int selLength = this.textBox_top.SelectionLength;
            if (this.textBox_top.Text.Length > 0)
            {
                for (int i = 0; i < this.textBox_top.Text.Length; i++)
                {
                    if (!(this.textBox_top.Text[i] >= '0' && this.textBox_top.Text[i] <= '9'))
                    {
                        this.textBox_top.Text = mOldTop;
                        this.textBox_top.SelectionStart = selStart - 1;
                        this.textBox_top.SelectionLength = selLength;
                        break;
                    }
                }
            }

            try
            {
                mTop = Convert.ToInt32(this.textBox_top.Text);
            }
            catch
            {
                mTop = 0;
            }

            mOldTop = this.textBox_top.Text;
        }

        /// <summary>
        /// On Enter, applies the top edge, capped one pixel above the bottom edge, and rescales its
        /// preview point.
        /// </summary>
        private void textBox_top_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                if (mTop > mX2.Y - 1)
                {
                    mX1.Y = mX2.Y - 1;
                    textBox_top.Text = mX1.Y.ToString();
                }
                else
                    mX1.Y = mTop;

                mdX1.Y = mClientMax.Height * mX1.Y / mMax.Height;

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Same digit filter and parse as the left box, for the right value.
        /// </summary>
        private void textBox_right_TextChanged(object sender, System.EventArgs e)
        {
            int selStart = this.textBox_right.SelectionStart;
            int selLength = this.textBox_right.SelectionLength;
            if (this.textBox_right.Text.Length > 0)
            {
                for (int i = 0; i < this.textBox_right.Text.Length; i++)
                {
                    if (!(this.textBox_right.Text[i] >= '0' && this.textBox_right.Text[i] <= '9'))
                    {
                        this.textBox_right.Text = mOldRight;
                        this.textBox_right.SelectionStart = selStart - 1;
                        this.textBox_right.SelectionLength = selLength;
                        break;
                    }
                }
            }

            try
            {
                mRight = Convert.ToInt32(this.textBox_right.Text);
            }
            catch
            {
                mRight = 0;
            }

            mOldRight = this.textBox_right.Text;
        }

        /// <summary>
        /// On Enter, applies the right edge between one past the left edge and the image width,
        /// rewriting the box when clamped. Example: left 100, image width 1024 and typed 2000 give
        /// 1024.
        /// </summary>
        private void textBox_right_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                if (mRight < mX1.X + 1)
                {
                    mX2.X = mX1.X + 1;
                    textBox_right.Text = mX2.X.ToString();
                }
                else if (mRight > mMax.Width)
                {
                    mX2.X = mMax.Width;
                    textBox_right.Text = mX2.X.ToString();
                }
                else
                    mX2.X = mRight;

                mdX2.X = mClientMax.Width * mX2.X / mMax.Width;

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Same digit filter and parse as the left box, for the bottom value.
        /// </summary>
        private void textBox_bottom_TextChanged(object sender, System.EventArgs e)
        {
            int selStart = this.textBox_bottom.SelectionStart;
            int selLength = this.textBox_bottom.SelectionLength;
            if (this.textBox_bottom.Text.Length > 0)
            {
                for (int i = 0; i < this.textBox_bottom.Text.Length; i++)
                {
                    if (!(this.textBox_bottom.Text[i] >= '0' && this.textBox_bottom.Text[i] <= '9'))
                    {
                        this.textBox_bottom.Text = mOldBottom;
                        this.textBox_bottom.SelectionStart = selStart - 1;
                        this.textBox_bottom.SelectionLength = selLength;
                        break;
                    }
                }
            }

            try
            {
                mBottom = Convert.ToInt32(this.textBox_bottom.Text);
            }
            catch
            {
                mBottom = 0;
            }

            mOldBottom = this.textBox_bottom.Text;
        }

        /// <summary>
        /// On Enter, applies the bottom edge between one below the top edge and the image height,
        /// rewriting the box when clamped.
        /// </summary>
        private void textBox_bottom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                if (mBottom < mX1.Y + 1)
                {
                    mX2.Y = mX1.Y + 1;
                    textBox_bottom.Text = mX2.Y.ToString();
                }
                else if (mBottom > mMax.Height)
                {
                    mX2.Y = mMax.Height;
                    textBox_bottom.Text = mX2.Y.ToString();
                }
                else
                    mX2.Y = mBottom;

                mdX2.Y = mClientMax.Height * mX2.Y / mMax.Height;

                UpdateRectangleSelector();

                if (RectangleChanged != null)
                    RectangleChanged(this, new System.EventArgs());
            }
        }
        #endregion
        #region double-buffering..
        /// <summary>
        /// Frame composed by UpdateRectangleSelector, sized to panel1's client area and replaced on
        /// each redraw.
        /// </summary>
        private Bitmap mOffScreenBmp = null;
        private Graphics mOffScreenDC = null;
        /// <summary>
        /// Besides the designer components, disposes the owned background bitmap and the last
        /// off-screen frame.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (mBackgroundBitmap != null)
                    mBackgroundBitmap.Dispose();
                if (mOffScreenBmp != null)
                    mOffScreenBmp.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        Bitmap mBackgroundBitmap = null;
        /// <summary>
        /// Builds the child controls: panel1 sits inside outerpanel, so mouse coordinates in its
        /// handlers are relative to panel1, and each edge box gets its TextChanged and KeyDown
        /// handlers. Both panels stretch with the control, while the labels and boxes stay at the
        /// bottom left.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.outerpanel = new System.Windows.Forms.Panel();
            this.textBox_left = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_top = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_right = new System.Windows.Forms.TextBox();
            this.textBox_bottom = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.outerpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(19, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(111, 147);
            this.panel1.TabIndex = 0;
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 156);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "left";
            // 
            // outerpanel
            // 
            this.outerpanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outerpanel.Controls.Add(this.panel1);
            this.outerpanel.Location = new System.Drawing.Point(0, 0);
            this.outerpanel.Name = "outerpanel";
            this.outerpanel.Size = new System.Drawing.Size(150, 147);
            this.outerpanel.TabIndex = 2;
            // 
            // textBox_left
            // 
            this.textBox_left.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox_left.Location = new System.Drawing.Point(43, 153);
            this.textBox_left.Name = "textBox_left";
            this.textBox_left.Size = new System.Drawing.Size(100, 20);
            this.textBox_left.TabIndex = 3;
            this.textBox_left.TextChanged += new System.EventHandler(this.textBox_left_TextChanged);
            this.textBox_left.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_left_KeyDown);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 177);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "top";
            // 
            // textBox_top
            // 
            this.textBox_top.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox_top.Location = new System.Drawing.Point(43, 174);
            this.textBox_top.Name = "textBox_top";
            this.textBox_top.Size = new System.Drawing.Size(100, 20);
            this.textBox_top.TabIndex = 5;
            this.textBox_top.TextChanged += new System.EventHandler(this.textBox_top_TextChanged);
            this.textBox_top.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_top_KeyDown);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 198);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "right";
            // 
            // textBox_right
            // 
            this.textBox_right.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox_right.Location = new System.Drawing.Point(43, 195);
            this.textBox_right.Name = "textBox_right";
            this.textBox_right.Size = new System.Drawing.Size(100, 20);
            this.textBox_right.TabIndex = 7;
            this.textBox_right.TextChanged += new System.EventHandler(this.textBox_right_TextChanged);
            this.textBox_right.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_right_KeyDown);
            // 
            // textBox_bottom
            // 
            this.textBox_bottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox_bottom.Location = new System.Drawing.Point(43, 216);
            this.textBox_bottom.Name = "textBox_bottom";
            this.textBox_bottom.Size = new System.Drawing.Size(100, 20);
            this.textBox_bottom.TabIndex = 9;
            this.textBox_bottom.TextChanged += new System.EventHandler(this.textBox_bottom_TextChanged);
            this.textBox_bottom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_bottom_KeyDown);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 219);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "bottom";
            // 
            // RectangleSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.textBox_bottom);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_right);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox_top);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_left);
            this.Controls.Add(this.outerpanel);
            this.Controls.Add(this.label1);
            this.Name = "RectangleSelector";
            this.Size = new System.Drawing.Size(150, 243);
            this.SizeChanged += new System.EventHandler(this.RectangleSelector_SizeChanged);
            this.outerpanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
