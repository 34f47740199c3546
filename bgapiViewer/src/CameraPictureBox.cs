/*
 * Shows live BGAPI camera frames in a scrollable, zoomable picture box, optionally beside a
 * distance chunk image and a hex dump of the image header. DrawImage, called by the camera for
 * each frame, only parks the image. A 40 ms timer then takes it under a lock on mImageData, hands
 * the image its back slot held to the camera's BackImagesColl, converts the new one to bitmaps
 * with CreateBitmap and invalidates the picture box. The paint handler swaps to that slot, lays
 * the parts out side by side, sizes the box by size mode and zoom, and draws. The stop methods
 * hand every held image back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics;
using System.Runtime.InteropServices;

using BGAPI;

namespace bgapiViewer
{    /// <summary>
	/// Summary description for CameraPictureBox.
	/// </summary>
	public class CameraPictureBox : System.Windows.Forms.UserControl
	{
		// BGAPI function results
		private const int FNC_NO_ERROR = 1;
		private const int FNC_NOT_SUPPORTED = -3;

		// GigE Vision pixel formats
		private const int PIXELFORMAT_MONO8 = 0x01080001;
		private const int PIXELFORMAT_MONO10 = 0x01100003;
		private const int PIXELFORMAT_MONO12 = 0x01100005;
		private const int PIXELFORMAT_MONO14 = 0x01100025;
		private const int PIXELFORMAT_MONO16 = 0x01100007;
		private const int PIXELFORMAT_MONO10_PACKED = 0x010C0004;
		private const int PIXELFORMAT_MONO12_PACKED = 0x010C0006;
		private const int PIXELFORMAT_BAYER_GR8 = 0x01080008;
		private const int PIXELFORMAT_BAYER_RG8 = 0x01080009;
		private const int PIXELFORMAT_BAYER_GB8 = 0x0108000A;
		private const int PIXELFORMAT_BAYER_BG8 = 0x0108000B;
		private const int PIXELFORMAT_BAYER_GR10 = 0x0110000C;
		private const int PIXELFORMAT_BAYER_RG10 = 0x0110000D;
		private const int PIXELFORMAT_BAYER_GB10 = 0x0110000E;
		private const int PIXELFORMAT_BAYER_BG10 = 0x0110000F;
		private const int PIXELFORMAT_BAYER_GR12 = 0x01100010;
		private const int PIXELFORMAT_BAYER_RG12 = 0x01100011;
		private const int PIXELFORMAT_BAYER_GB12 = 0x01100012;
		private const int PIXELFORMAT_BAYER_BG12 = 0x01100013;
		private const int PIXELFORMAT_RGB8_PACKED = 0x02180014;
		private const int PIXELFORMAT_BGR8_PACKED = 0x02180015;
		private const int PIXELFORMAT_RGB10_PACKED = 0x02300018;
		private const int PIXELFORMAT_BGR10_PACKED = 0x02300019;
		private const int PIXELFORMAT_RGB12_PACKED = 0x0230001A;
		private const int PIXELFORMAT_BGR12_PACKED = 0x0230001B;
		private const int PIXELFORMAT_RGB8_PLANAR = 0x02180021;
		private const int PIXELFORMAT_RGB10_PLANAR = 0x02300022;
		private const int PIXELFORMAT_RGB12_PLANAR = 0x02300023;
		private const int PIXELFORMAT_RGB16_PLANAR = 0x02300024;
		private const int PIXELFORMAT_YUV411_PACKED = 0x020C001E;
		private const int PIXELFORMAT_YUV422_PACKED = 0x0210001F;
		private const int PIXELFORMAT_YUV444_PACKED = 0x02180020;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Flag to check if the BGAPI buffer could be reused for the bitmap
		/// for rendering. During a format change this is not possible 
		/// </summary>
		private bool mbUseBGAPIBuffer = true;
		/// <summary>
		/// Set by DrawImage when a frame is parked in mNewBgapiImage. It is cleared once the timer
		/// has converted that frame or a stop method has handed it back; while it is true,
		/// DrawImage refuses further frames.
		/// </summary>
		private bool mbNewImageAvailable = false;
		/// <summary>
		/// Set by the timer after it converts a frame into the back slot and cleared by the paint
		/// handler, which then swaps slots. While it is true the timer leaves the parked frame
		/// alone, so a converted frame is not overwritten before it has been shown.
		/// </summary>
		private bool mbNewImageReady = false;
		/// <summary>
		/// Selects the slot on screen: true means slot 0, false means slot 1. The timer always
		/// fills the other slot, and the paint handler toggles this flag when a new frame is ready.
		/// </summary>
		private bool mbDrawFirstBitmap = false;

		/// <summary>
		/// One display slot: the rendered frame, the rendered distance chunk, and the BGAPI image
		/// whose buffer they came from, which the slot keeps until it is handed back to the camera.
		/// </summary>
		private struct ImageData
		{
			public System.Drawing.Bitmap bmp;
			public System.Drawing.Bitmap chunkdistancebmp;
			public BGAPI.Image bgapiImage;
		}

		/// <summary>
		/// Double buffer of two slots indexed through mbDrawFirstBitmap; the array itself is the
		/// lock object shared by the timer and the stop methods.
		/// </summary>
		private ImageData[] mImageData = new ImageData[2];
		private System.Windows.Forms.Panel mOuterPanel;
		private System.Windows.Forms.PictureBox mPictureBox;
		/// <summary>
		/// Hand-off between DrawImage and the timer, meaningful only while mbNewImageAvailable is
		/// true.
		/// </summary>
		private BGAPI.Image mNewBgapiImage = null;

		private TransformationType mConvertImage = TransformationType.AFTERCAPTURE;
		/// <summary>
		/// Pixel format code set on each image just before it goes back to the camera, used only
		/// when ConvertImage is BEFORECAPTURE.
		/// </summary>
		private int mTransformPixelType = 0;

		private System.Windows.Forms.PictureBoxSizeMode mSizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
		private bool mbFitToWindow = false;
		private System.Drawing.Drawing2D.SmoothingMode mSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		private System.Drawing.Drawing2D.InterpolationMode mInterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
		private System.Drawing.RotateFlipType mRotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipNone;
		private object lockDrawing = new object();
		private System.Timers.Timer DrawingTimer;
		/// <summary>
		/// One-shot flag. The first time the distance chunk turns out to be unsupported,
		/// CreateBitmap switches distance display off and clears this flag. A later choice to show
		/// distance is then kept, and a text placeholder is drawn instead.
		/// </summary>
		private bool mStartWithDistance;

		/// <summary>
		/// Must be set through setMyCameraObject before frames arrive, because the timer,
		/// CreateBitmap, ErrorImage and the stop methods dereference it.
		/// </summary>
		private MyCamera mCamera = null;

		/// <summary>
		/// Gate for DrawImage; StopImageDataProcess and StopPaint clear it, and
		/// StartImageDataProcess sets it again.
		/// </summary>
		private bool mbDrawAllowed;
		private bool mShowImage = false;
		private bool mShowHeader = false;
		private bool mShowChunkDistance = true;

		/// <summary>
		/// Zoom position from 1 to mZoomStepMax. Through the formula in ZoomIn, step 20 gives
		/// factor 1.0, and each step scales by about 1.26.
		/// </summary>
		private int mZoomStep = 20;
		private int mZoomStepMax = 30;
		private bool mZoomMinReached = false;
		private bool mZoomMaxReached = false;
		/// <summary>
		/// Scale used in StretchImage mode while FitToWindow is off, equal to 10^(step/10)/100.
		/// </summary>
		double mZoomFactor = 1.0;

		public System.Windows.Forms.Panel OuterPanel
		{
			get
			{
				return mOuterPanel;
			}
		}

		/// <summary>
		/// Read at every conversion. AFTERCAPTURE lets BGAPI convert frames to displayable formats.
		/// BEFORECAPTURE sets TransformPixelType on images as they go back to the camera and shows
		/// frames as delivered. NONE leaves most formats raw.
		/// </summary>
		public TransformationType ConvertImage
		{
			get
			{
				return mConvertImage;
			}
			set
			{
				mConvertImage = value;
			}
		}
		
		public int TransformPixelType
		{
			get
			{
				return mTransformPixelType;
			}
			set
			{
				mTransformPixelType = value;
			}
		}

		/// <summary>
		/// Returns the bitmap of the slot on screen, not the one the timer may be filling; it is
		/// null after StopImageDataProcess until a new frame is converted.
		/// </summary>
		public System.Drawing.Bitmap CurrentBitmap
		{
			get
			{
				if (mbDrawFirstBitmap)
				{
					return mImageData[0].bmp;
				}
				else
					return mImageData[1].bmp;
			}
		}

		/// <summary>
		/// Only Normal and StretchImage have their own layout in the paint handler; any other value
		/// shows the canvas unscaled and centred.
		/// </summary>
		public System.Windows.Forms.PictureBoxSizeMode MySizeMode
		{
			set
			{
				mSizeMode = value;
			}

			get
			{
				return mSizeMode;
			}
		}

		/// <summary>
		/// Takes effect only in StretchImage mode, where it overrides the zoom factor.
		/// </summary>
		public bool FitToWindow
		{
			set
			{
				mbFitToWindow = value;
			}
			get
			{
				return mbFitToWindow;
			}
		}
		public System.Drawing.Drawing2D.SmoothingMode PictureBoxSmoothingMode
		{
			set
			{
				mSmoothingMode = value;
			}

			get
			{
				return mSmoothingMode;
			}
		}


		public System.Drawing.Drawing2D.InterpolationMode InterpolationMode
		{
			set
			{
				mInterpolationMode = value;
			}

			get
			{
				return mInterpolationMode;
			}
		}

		/// <summary>
		/// Applied once to each new frame's bitmaps in the paint handler, so a change affects the
		/// next frame rather than the one already on screen.
		/// </summary>
		public System.Drawing.RotateFlipType RotateFlipType
		{
			set
			{
				mRotateFlipType = value;
			}

			get
			{
				return mRotateFlipType;
			}
		}

		public object LockDrawing
		{
			get
			{
				return lockDrawing;
			}
		}

		/// <summary>
		/// When ShowImage, ShowHeader and ShowChunkDistance are all off, the paint handler draws
		/// nothing.
		/// </summary>
		public bool ShowImage
		{
			set
			{
				mShowImage = value;
			}

			get
			{
				return mShowImage;
			}
		}

		public bool ShowHeader
		{
			set
			{
				mShowHeader = value;
			}

			get
			{
				return mShowHeader;
			}
		}

		/// <summary>
		/// Also checked by the timer: while this is off, the distance chunk is not converted.
		/// CreateBitmap turns it off itself the first time the chunk proves unsupported.
		/// </summary>
		public bool ShowChunkDistance 
		{
			set
			{
				mShowChunkDistance = value;
			}

			get
			{
				return mShowChunkDistance;
			}

		}



		/// <summary>
		/// InitializeComponent must run first because InitCtrl configures the panel and picture box
		/// it creates. The designer code enables the drawing timer, so the timer ticks from here on
		/// but does nothing until DrawImage delivers a frame.
		/// </summary>
		public CameraPictureBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			mStartWithDistance = true;
			mShowChunkDistance = true;
			mbDrawAllowed = true;
			InitCtrl();
		}

		~CameraPictureBox()
		{
		}
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
				// The timer is not added to components, so it is disposed explicitly to end
				// further Elapsed callbacks.
				DrawingTimer.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mOuterPanel = new System.Windows.Forms.Panel();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            this.DrawingTimer = new System.Timers.Timer();
            this.mOuterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DrawingTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // mOuterPanel
            // 
            this.mOuterPanel.AutoScroll = true;
            this.mOuterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mOuterPanel.Controls.Add(this.mPictureBox);
            this.mOuterPanel.Location = new System.Drawing.Point(0, 0);
            this.mOuterPanel.Name = "mOuterPanel";
            this.mOuterPanel.Size = new System.Drawing.Size(173, 159);
            this.mOuterPanel.TabIndex = 0;
            // 
            // mPictureBox
            // 
            this.mPictureBox.Location = new System.Drawing.Point(0, 0);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new System.Drawing.Size(100, 50);
            this.mPictureBox.TabIndex = 0;
            this.mPictureBox.TabStop = false;
            this.mPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.mPictureBox_Paint);
            // 
            // DrawingTimer
            // 
            this.DrawingTimer.Enabled = true;
            this.DrawingTimer.Interval = 40;
            this.DrawingTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.DrawingTimer_Elapsed);
            // 
            // CameraPictureBox
            // 
            this.Controls.Add(this.mOuterPanel);
            this.Name = "CameraPictureBox";
            this.Size = new System.Drawing.Size(200, 192);
            this.mOuterPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DrawingTimer)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs every 40 ms on a timer thread. Each tick converts at most one parked frame, and
		/// only once the previous converted frame has been painted; otherwise the tick does nothing
		/// and the frame stays parked.
		/// </summary>
		private void DrawingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Locking mImageData keeps StopImageDataProcess and StopPaint from releasing images
			// while a slot is being refilled and converted.
			lock(mImageData)
			{
				if(mbNewImageAvailable)
				{
					if (!mbNewImageReady) // wait for image paint
					{
						BGAPI_ImageStatus status = BGAPI_ImageStatus.BGAPI_IMAGESTATUS_NOERROR;
						BGAPI_ImageInformation bgapiImageInfo = new BGAPI_ImageInformation();

						int swCounter = 0;
						int hwCounter = 0;

						int err = 0;

						// With slot 0 on screen, slot 1 is the back slot to refill; the else
						// branch mirrors this for slot 0.
						if (mbDrawFirstBitmap)
						{
							// hand the previous image back to the camera
							// before overwriting it
							if (mImageData[1].bgapiImage != null)
							{
								// In BEFORECAPTURE mode the outgoing image gets the requested
								// destination format before it joins the camera's BackImagesColl,
								// which is locked for each add.
								if (mConvertImage == TransformationType.BEFORECAPTURE)
									err = mImageData[1].bgapiImage.setDestinationPixelFormat(mTransformPixelType);
								lock (mCamera.BackImagesColl)
									mCamera.BackImagesColl.Add(mImageData[1].bgapiImage);
							}

							// get a new image from BGAPI
							mImageData[1].bgapiImage = mNewBgapiImage;

							// create bitmap out of bgapi image
							CreateBitmap(ref mImageData[1].bgapiImage, ref mImageData[1].bmp,BGAPI_ChunkId.BGAPI_CHUNKID_IMAGE);

							// The distance chunk is rendered only while distance display is on;
							// otherwise chunkdistancebmp keeps whatever it held before.
							if(mShowChunkDistance)
								CreateBitmap(ref mImageData[1].bgapiImage, ref mImageData[1].chunkdistancebmp, BGAPI_ChunkId.BGAPI_CHUNKID_REAL3D);

							// Status is read after conversion. err ends up as getState's failure
							// code, or, when getState succeeds, as the result of
							// getStateInformation, and that value picks the status text below;
							// getNumber's result is not checked.
							err = mNewBgapiImage.getState(ref status);
							if (err == FNC_NO_ERROR)
							{
								err = mNewBgapiImage.getStateInformation(ref bgapiImageInfo);
								mNewBgapiImage.getNumber(ref swCounter, ref hwCounter);
							}
						}
						else
						{
							// hand the previous image back to the camera
							// before overwriting it
							if (mImageData[0].bgapiImage != null)
							{
								if (mConvertImage == TransformationType.BEFORECAPTURE)
									err = mImageData[0].bgapiImage.setDestinationPixelFormat(mTransformPixelType);

								lock (mCamera.BackImagesColl)
									mCamera.BackImagesColl.Add(mImageData[0].bgapiImage);
							}


							// get a new image from BGAPI
							mImageData[0].bgapiImage = mNewBgapiImage;

							// create bitmap out of bgapi image
							CreateBitmap(ref mImageData[0].bgapiImage, ref mImageData[0].bmp, BGAPI_ChunkId.BGAPI_CHUNKID_IMAGE);

							if(mShowChunkDistance)
								CreateBitmap(ref mImageData[0].bgapiImage, ref mImageData[0].chunkdistancebmp, BGAPI_ChunkId.BGAPI_CHUNKID_REAL3D);

							err = mNewBgapiImage.getState(ref status);
							if (err == FNC_NO_ERROR)
							{
								err = mNewBgapiImage.getStateInformation(ref bgapiImageInfo);
								mNewBgapiImage.getNumber(ref swCounter, ref hwCounter);
							}
						}

						// Each of the three branches assigns mImageStatus, so the status of an
						// earlier frame is never left in place after a conversion.
						if (err == FNC_NOT_SUPPORTED)
						{
							mCamera.mImageStatus = "Not Supported";
						}
						else
							if (err == FNC_NO_ERROR)
						{
							mCamera.mImageStatus =
								"Status: " + status.ToString() + "\r\n" +
								"Resend Requests: " + bgapiImageInfo.information[0].ToString() + "\r\n" +
								"Received Resend Packets: " + bgapiImageInfo.information[1].ToString() + "\r\n" +
								"Lost Packets: " + bgapiImageInfo.information[2].ToString() + "\r\n" +
								"Total Packets: " + bgapiImageInfo.information[3].ToString() + "\r\n" +
								"SwCounter: " + swCounter.ToString() + "\r\n" +
								"HwCounter: " + hwCounter.ToString();
						}
						else
							// No information available as an error has occured
						{
							mCamera.mImageStatus = "Error " + err.ToString() + " occured.\r\n";
						}

						// Clearing Available lets DrawImage accept the next frame, while setting
						// Ready blocks further conversions until the paint handler has swapped
						// slots.
						mbNewImageAvailable = false;
						mbNewImageReady = true;

						// Invalidate only queues a repaint; the slot swap itself happens in
						// mPictureBox_Paint.
						mPictureBox.Invalidate(mPictureBox.ClientRectangle, false);
					}
				}
			}




		}
		/// <summary>
		/// Stores the camera whose BackImagesColl receives handed-back images and whose
		/// mImageStatus and CurrentImageSize this control writes.
		/// </summary>
		public void setMyCameraObject(ref MyCamera camera)
		{
			mCamera = camera;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}

		/// <summary>
		/// Each slot starts with 1x1 bitmaps so no slot bitmap is null before the first frame; the
		/// size mismatch then makes the first conversion allocate bitmaps of real size.
		/// </summary>
		private void InitCtrl()
		{
			// picturebox specific stuff
			mPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			mPictureBox.Location = new Point(0,0);

			mOuterPanel.Dock = DockStyle.Fill;
			mOuterPanel.AutoScroll = true;
			
			mImageData[0].bmp = new Bitmap(1,1);
			mImageData[0].chunkdistancebmp = new Bitmap(1, 1);
			mImageData[0].bgapiImage = null;

			mImageData[1].bmp = new Bitmap(1, 1);
			mImageData[1].chunkdistancebmp = new Bitmap(1, 1);
			mImageData[1].bgapiImage = null;
		}


		/// <summary>
		/// Takes the image only when no frame is parked and drawing is allowed. A false return
		/// means this control kept no reference to the image. No lock is taken; the method just
		/// writes the reference and then the flag.
		/// </summary>
		public bool DrawImage(ref BGAPI.Image image)
		{
			// This is called within the MyCamera class on new image from BGAPI, so keep the overhead minimal!
			if(!mbNewImageAvailable && mbDrawAllowed)
			{
				mNewBgapiImage = image;
				mbNewImageAvailable = true;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Re-enables the timer and the DrawImage gate after a stop. The slot bitmaps may be null
		/// at this point, which CreateBitmap handles by allocating new ones.
		/// </summary>
		public void StartImageDataProcess()
		{
			if(!DrawingTimer.Enabled)
				DrawingTimer.Enabled = true;

			mbDrawAllowed = true;
		}

		/// <summary>
		/// Closes the gate and stops the timer before taking the lock, so no new frame is parked or
		/// converted during cleanup. Afterwards the slot images are null, so the paint handler
		/// returns early rather than touching the disposed bitmaps.
		/// </summary>
		public void StopImageDataProcess()
		{
			mbDrawAllowed = false;
			DrawingTimer.Enabled = false;
			// cleanup all images and release that no bgapi image dangles at the device without
			lock(mImageData)
			{
				// release first bgapi images at both pictureboxes if existing
				if(mImageData[0].bgapiImage != null)
				{
					lock(mCamera.BackImagesColl)
						mCamera.BackImagesColl.Add(mImageData[0].bgapiImage);
					mImageData[0].bgapiImage = null;
				}
				if(mImageData[1].bgapiImage != null)
				{
					lock (mCamera.BackImagesColl)
						mCamera.BackImagesColl.Add(mImageData[1].bgapiImage);
					mImageData[1].bgapiImage = null;
				}
				// The bitmaps are disposed and set to null. CurrentBitmap will see null, and SaveImage
				// saves nothing, until new frames are converted.
				if (mImageData[0].bmp != null)
				{
					(mImageData[0].bmp).Dispose();
					mImageData[0].bmp = null;
				}

				if (mImageData[1].bmp != null)
				{
					(mImageData[1].bmp).Dispose();
					mImageData[1].bmp = null;
				}

				if (mbNewImageAvailable)
				{
					lock (mCamera.BackImagesColl)
						mCamera.BackImagesColl.Add(mNewBgapiImage);
					mNewBgapiImage = null;
					mbNewImageAvailable = false;
				}
			}
		}

		/// <summary>
		/// Stops accepting frames but leaves the timer running. Clearing mbNewImageReady means the
		/// next paint does not swap slots, and any parked frame is handed back; the slot images
		/// stay held until StopImageDataProcess.
		/// </summary>
		public void StopPaint()
		{
			lock(mImageData)
			{
				mbDrawAllowed = false;
				mbNewImageReady = false;

				if (mbNewImageAvailable)
				{
					lock (mCamera.BackImagesColl)
						mCamera.BackImagesColl.Add(mNewBgapiImage);
					mNewBgapiImage = null;
					mbNewImageAvailable = false;
				}
			}
		}

		/// <summary>
		/// Saves the slot on screen as a BMP through a save dialog. The suggested file name is
		/// built from the parent control's Text, so the control must have a parent.
		/// </summary>
		public void SaveImage()
		{
			if (CurrentBitmap == null)
				return;
			// save the currently displayed image
			SaveFileDialog save_dlg = new SaveFileDialog();
			save_dlg.FileName = this.Parent.Text + ".bmp";
			save_dlg.Filter = "bmp files (*.bmp)|*.bmp|All files (*.*)|*.*";
			save_dlg.FilterIndex = 1;
			save_dlg.RestoreDirectory = true;

			if(save_dlg.ShowDialog() == DialogResult.OK)
			{
				if(mbDrawFirstBitmap)
				{
					mImageData[0].bmp.Save(save_dlg.FileName,System.Drawing.Imaging.ImageFormat.Bmp);
				}
				else
					mImageData[1].bmp.Save(save_dlg.FileName,System.Drawing.Imaging.ImageFormat.Bmp);
			}
		}

		/// <summary>
		/// Set by the last zoom call that hit a limit and cleared by the next zoom call in either
		/// direction.
		/// </summary>
		public bool ZoomMinReached
		{
			get
			{
				return mZoomMinReached;
			}
		}
		public bool ZoomMaxReached
		{
			get
			{
				return mZoomMaxReached;
			}
		}
		
		/// <summary>
		/// Raises the step by one, up to mZoomStepMax, and recomputes the factor: step 21 gives
		/// 10^2.1/100 ≈ 1.26, and step 30 gives 10. Both limit flags are cleared first, so only a
		/// limit just reached stays set.
		/// </summary>
		public void ZoomIn()
		{
			mZoomMinReached = false;
			mZoomMaxReached = false;		
			// ZOOM
			mZoomStep = Math.Min(mZoomStep + 1, mZoomStepMax);
		

			if (mZoomStep ==  mZoomStepMax)
				mZoomMaxReached = true;

			mZoomFactor = Math.Pow(10, (double)mZoomStep / 10)/100;
			Trace.WriteLine("aktueller ZoomStep " + mZoomStep.ToString());
		}
		/// <summary>
		/// Mirror of ZoomIn. The step goes no lower than 1, where the factor is 10^0.1/100 ≈
		/// 0.0126.
		/// </summary>
		public void ZoomOut()
		{
			mZoomMinReached = false;
			mZoomMaxReached = false;		
			// ZOOM
			mZoomStep = Math.Max(mZoomStep - 1, 1);

			if (mZoomStep == 1)
				mZoomMinReached = true;

			mZoomFactor = Math.Pow(10, (double)mZoomStep / 10)/100;
			Trace.WriteLine("aktueller ZoomStep " + mZoomStep.ToString());
		}
		//------------------------------------------------------------------
		// Subroutine for drawing the bitmap
		//------------------------------------------------------------------
		private void mPictureBox_Paint(object sender, PaintEventArgs e)
		{
			// Renders up to three parts left to right: camera image, distance image and header
			// text. They share one virtual canvas, fullimage, whose width is the sum and height
			// the maximum of the parts shown. Cutout rectangles place each part on that canvas,
			// Srcrect rectangles mark the visible region inside each part's own bitmap, and
			// Destrect rectangles say where it lands in the picture box.
			System.Drawing.Bitmap bitmap = null;
			System.Drawing.Bitmap chunkbitmap = null;
			System.Drawing.Bitmap headerbitmap = null;

			Rectangle fullimage = new Rectangle();
			Rectangle srcrect = new Rectangle();
			Rectangle destrect = new Rectangle();
			double FactorWidth = 1;
			double FactorHeight = 1;

			Rectangle imageCutout = new Rectangle();
			Rectangle chunkdistanceCutout = new Rectangle();
			Rectangle headerCutout = new Rectangle();

			Rectangle imageSrcrect = new Rectangle();
			Rectangle chunkdistanceSrcrect = new Rectangle();
			Rectangle headerSrcrect = new Rectangle();

			Rectangle imageDestrect = new Rectangle();
			Rectangle chunkdistanceDestrect = new Rectangle();
			Rectangle headerDestrect = new Rectangle();

			Point mypoint = new Point();

			string headerstring = "";
			string chunkdistancestring = "Distance not supported";
			SizeF stringsize = new SizeF();

			int err = 0;

			int idx_draw_image = -1;

			bool drawdistanceimage = false;

			if (mShowChunkDistance)
				drawdistanceimage = true;

			// Invalidate will be called in image grabbing loop, 
			// at this point a new image will be available
			bool newimage = mbNewImageReady;
			// A converted frame waits in the slot that is not on screen, so toggling here brings
			// it on screen; ordinary repaints leave the flag alone and redraw the same frame.
			if (mbNewImageReady)
			{
				mbDrawFirstBitmap = !mbDrawFirstBitmap;
			}
		
			mbNewImageReady = false;

			if (mbDrawFirstBitmap)
			{
				idx_draw_image = 0;
				// An empty slot means no frame has arrived yet or StopImageDataProcess released
				// it, in which case its bitmap may be null, so nothing is drawn.
				if (mImageData[0].bgapiImage == null)
					return;

				bitmap = mImageData[0].bmp;
				chunkbitmap = mImageData[0].chunkdistancebmp;
			}
			else
			{
				idx_draw_image = 1;
				if (mImageData[1].bgapiImage == null)
					return;

				bitmap = mImageData[1].bmp;
				chunkbitmap = mImageData[1].chunkdistancebmp;
			}

			// A new frame is rotated once, before the layout below, so repaints of the same frame
			// keep its orientation and the layout uses the rotated size.
			if (newimage)
			{
				bitmap.RotateFlip(mRotateFlipType);
				if (drawdistanceimage && chunkbitmap != null)
					chunkbitmap.RotateFlip(mRotateFlipType);
			}

			// With no part selected, the method returns before any measuring, leaving the picture
			// box size and position as they were.
			if (!mShowImage && !mShowHeader && drawdistanceimage == false)
				return;
		
			if (mShowImage)
			{
				// Example: a 640x480 image, a 640x480 distance image and a 300x200 header give a
				// 1580x480 canvas.
				fullimage.Width += bitmap.Width;
				fullimage.Height = Math.Max(fullimage.Height, bitmap.Height);
			}

			// get the header string
			if (mShowHeader)
			{
				BGAPI_ImageHeader header = new BGAPI_ImageHeader();
				// The header comes from the displayed slot's BGAPI image. On failure a fixed
				// message is rendered instead, and MeasureString sizes the bitmap to just fit the
				// text.
				err =  mImageData[idx_draw_image].bgapiImage.getHeader(ref header);
				if (err == FNC_NO_ERROR)
					headerstring = createImageHeaderString(ref header);
				else
					headerstring = "No image header available.";

				//Calculate the size of header text 
				stringsize = e.Graphics.MeasureString(headerstring, this.Font);
				headerbitmap = new System.Drawing.Bitmap((int)stringsize.Width, (int)stringsize.Height);
				//create the bmp with string widthand height
				using (Graphics g = Graphics.FromImage(headerbitmap))
				using (SolidBrush brush = new SolidBrush(this.ForeColor))
					//draw header String on bmp
					g.DrawString(headerstring, this.Font, brush, new Point(0,0));

				fullimage.Width += headerbitmap.Width;
				fullimage.Height = Math.Max(fullimage.Height, headerbitmap.Height);
			}

			if (drawdistanceimage == true)
			{
				// chunkbitmap is null when CreateBitmap found the distance chunk unsupported. A
				// text bitmap stands in for it, rotated like a real frame, and is disposed at the
				// end of paint.
				if(chunkbitmap != null)
				{
					fullimage.Width += chunkbitmap.Width;
					fullimage.Height = Math.Max(fullimage.Height, chunkbitmap.Height);
				}
				else
				{
					stringsize = e.Graphics.MeasureString(chunkdistancestring, this.Font);
					chunkbitmap = new System.Drawing.Bitmap((int)stringsize.Width, (int)stringsize.Height);
					//create the bmp with string widthand height
					using (Graphics g = Graphics.FromImage(chunkbitmap))
					using (SolidBrush brush = new SolidBrush(this.ForeColor))
						//draw distance String on bmp
						g.DrawString(chunkdistancestring, this.Font, brush, new Point(0,0));
					chunkbitmap.RotateFlip(mRotateFlipType);

					fullimage.Width += chunkbitmap.Width;
					fullimage.Height = Math.Max(fullimage.Height, chunkbitmap.Height);
				}
			}

			// get positions
			Int32 position_x = 0;
			// Cutouts follow the order image, distance, header; in the example above they start at
			// x = 0, 640 and 1280. Parts not shown keep an empty rectangle.
			if (mShowImage)
			{
				imageCutout.X = position_x;
				imageCutout.Y = 0;
				imageCutout.Width = bitmap.Width;
				imageCutout.Height = bitmap.Height;

				position_x += bitmap.Width;
			}
			else
			{
				if (!imageCutout.IsEmpty)
					imageCutout.Width =  imageCutout.Height =  imageCutout.Y = imageCutout.X = 0;
			}

			if (drawdistanceimage == true)
			{
				chunkdistanceCutout.X = position_x;
				chunkdistanceCutout.Y = 0;
				chunkdistanceCutout.Width = chunkbitmap.Width;
				chunkdistanceCutout.Height = chunkbitmap.Height;

				position_x += chunkbitmap.Width;
			}
			else
			{
				if (!chunkdistanceCutout.IsEmpty)
					chunkdistanceCutout.Width =  chunkdistanceCutout.Height =  chunkdistanceCutout.Y = chunkdistanceCutout.X = 0;
			}

			if (mShowHeader)
			{
				headerCutout.X = position_x;
				headerCutout.Y = 0;
				headerCutout.Width = headerbitmap.Width;
				headerCutout.Height = headerbitmap.Height;

				position_x += headerbitmap.Width;
			}
			else
			{
				if (!headerCutout.IsEmpty)
					headerCutout.Width =  headerCutout.Height =  headerCutout.Y = headerCutout.X = 0;
			}

			// adjust the picturebox size
			if (mSizeMode == PictureBoxSizeMode.Normal)
			{
				// Normal: the picture box takes the full canvas size, and the outer panel scrolls
				// over it.
				mPictureBox.Width = fullimage.Width;
				mPictureBox.Height = fullimage.Height;

				mOuterPanel.AutoScroll = true;
			}
			else if (mSizeMode == PictureBoxSizeMode.StretchImage)
			{
				// Fit mode divides the canvas by the larger of its width and height ratios to the
				// panel, so the whole canvas fits. For a 1000x500 canvas in a 200x200 panel the
				// ratios are 5 and 2.5, so the box becomes 200x100.
				if (mbFitToWindow)
				{
					FactorWidth = (double)fullimage.Width / mOuterPanel.Width;
					FactorHeight = (double)fullimage.Height / mOuterPanel.Height;

					if (FactorWidth > FactorHeight)
					{
						// Hight is relevant
						mPictureBox.Height = (int)(fullimage.Height / FactorWidth);
						mPictureBox.Width = mOuterPanel.Width;
					}
					else
					{
						mPictureBox.Width = (int)(fullimage.Width / FactorHeight);
						mPictureBox.Height = mOuterPanel.Height;
					}

					mOuterPanel.AutoScroll = false;
				}
				else
				{
					// Without fit, StretchImage sizes the box by the zoom factor, and
					// Convert.ToInt32 rounds: 640 at factor 1.2589 gives 806.
					mPictureBox.Width = Convert.ToInt32(fullimage.Width * mZoomFactor);
					mPictureBox.Height = Convert.ToInt32(fullimage.Height * mZoomFactor);

					mOuterPanel.AutoScroll = true;
				}
			}
			else
			{
				// real size
				if (fullimage.Width > mOuterPanel.Width)
					mPictureBox.Width = mOuterPanel.Width;
				else
					mPictureBox.Width = fullimage.Width;

				// Any other size mode shows the canvas unscaled without scroll bars, limiting the
				// box to the panel in each direction; the source rectangle later picks the middle
				// of the canvas.
				if (fullimage.Height > mOuterPanel.Height)
					mPictureBox.Height = mOuterPanel.Height;
				else
					mPictureBox.Height = fullimage.Height;

				mOuterPanel.AutoScroll = false;
			}

			// adjust the position of picturebox
			// if picturebox is not mapped on the whole clientside of outerpanel
			// the panel one side offset will be added to the picturebox position
			// the picturebox is always placed upper left

			if (mSizeMode == PictureBoxSizeMode.Normal)
				mypoint = new Point(mOuterPanel.AutoScrollPosition.X, mOuterPanel.AutoScrollPosition.Y); 
			else
			{
				// In fit mode the box is centred along the axis with spare room; in the 200x100
				// example Y = 100 - 50 = 50. AutoScrollPosition holds negative offsets while
				// scrolled, so using it as the location makes the box follow the scroll bars.
				if (mSizeMode == PictureBoxSizeMode.StretchImage)
				{
					if (mbFitToWindow)
					{
						if (FactorWidth > FactorHeight)
						{
							mypoint.X = 0;
							mypoint.Y = mOuterPanel.Height/2 - mPictureBox.Height/2;
						}
						else
						{
							mypoint.X = mOuterPanel.Width/2 - mPictureBox.Width/2;
							mypoint.Y = 0;
						}
					}
					else
						mypoint = new Point(mOuterPanel.AutoScrollPosition.X, mOuterPanel.AutoScrollPosition.Y);

				}
				else
				{
					// The unscaled mode centres a canvas smaller than the panel: a canvas 300 wide
					// in a 400-wide panel gives X = 200 - 150 = 50.
					if (fullimage.Width > mOuterPanel.Width)
						mypoint.X = 0;
					else
						mypoint.X = mOuterPanel.Width / 2  -  fullimage.Width / 2;

					if (fullimage.Height > mOuterPanel.Height)
						mypoint.Y = 0;
					else
						mypoint.Y = mOuterPanel.Height / 2 - fullimage.Height / 2;
				}
			}

			// adjust source rectangle if scrollbar is used
			if (mSizeMode == PictureBoxSizeMode.Normal)
			{
				// Normal mode and both StretchImage variants draw every part whole; only the
				// unscaled mode below crops.
				srcrect.X = 0;
				srcrect.Y = 0;

				srcrect.Width = fullimage.Width;
				srcrect.Height = fullimage.Height;

				imageSrcrect = new System.Drawing.Rectangle(0, 0, imageCutout.Width, imageCutout.Height);
				chunkdistanceSrcrect = new System.Drawing.Rectangle(0, 0, chunkdistanceCutout.Width, chunkdistanceCutout.Height);
				headerSrcrect = new System.Drawing.Rectangle(0, 0, headerCutout.Width, headerCutout.Height);
			}
			else
			{
				if (mSizeMode == PictureBoxSizeMode.StretchImage)
				{
					if (mbFitToWindow)
					{
						srcrect.X = 0;
						srcrect.Y = 0;

						srcrect.Width = fullimage.Width;
						srcrect.Height = fullimage.Height;

						imageSrcrect = new System.Drawing.Rectangle(0, 0, imageCutout.Width, imageCutout.Height);
						chunkdistanceSrcrect = new System.Drawing.Rectangle(0, 0, chunkdistanceCutout.Width, chunkdistanceCutout.Height);
						headerSrcrect = new System.Drawing.Rectangle(0, 0, headerCutout.Width, headerCutout.Height);
					}
					else
					{
						srcrect.X = 0;
						srcrect.Y = 0;

						srcrect.Width = fullimage.Width;
						srcrect.Height = fullimage.Height;

						imageSrcrect = new System.Drawing.Rectangle(0, 0, imageCutout.Width, imageCutout.Height);
						chunkdistanceSrcrect = new System.Drawing.Rectangle(0, 0, chunkdistanceCutout.Width, chunkdistanceCutout.Height);
						headerSrcrect = new System.Drawing.Rectangle(0, 0, headerCutout.Width, headerCutout.Height);
					}
				}
				else
				{
					// A canvas wider than the panel is cropped to its middle: a 1000-wide canvas
					// in a 400-wide panel gives srcrect X = 500 - 200 = 300 and width 400.
					if (fullimage.Width > mOuterPanel.Width)
						srcrect.X = fullimage.Width / 2 - mOuterPanel.Width / 2;
					else
						srcrect.X = 0;

					srcrect.Width = mPictureBox.Width;

					if (fullimage.Height > mOuterPanel.Height)
						srcrect.Y = fullimage.Height / 2 - mOuterPanel.Height / 2;
					else
						srcrect.Y = 0;

					srcrect.Height = mPictureBox.Height;

					// intersect each rectangle with source rectangle
					// calculate delta offset between source and intersected rectangle
					// add the offset to the image Cutout
					imageSrcrect = srcrect;
					// Intersect clips srcrect to a part's cutout, and subtracting the cutout
					// origin turns canvas coordinates into the part's bitmap coordinates. With
					// cutouts 0..640 and 640..1000, srcrect 300..700 yields image source 300..640
					// and distance source 0..60. A part outside srcrect gets an empty rectangle.
					imageSrcrect.Intersect(imageCutout);
					imageSrcrect.X -= imageCutout.X; imageSrcrect.Y -= imageCutout.Y;

					chunkdistanceSrcrect = srcrect;
					chunkdistanceSrcrect.Intersect(chunkdistanceCutout);
					chunkdistanceSrcrect.X -= chunkdistanceCutout.X; chunkdistanceSrcrect.Y -= chunkdistanceCutout.Y;

					headerSrcrect = srcrect;
					headerSrcrect.Intersect(headerCutout);
					headerSrcrect.X -= headerCutout.X; headerSrcrect.Y -= headerCutout.Y;
				}
			}

			// adjust destination rectangle
			if (mSizeMode == PictureBoxSizeMode.Normal)
			{
				destrect.X = 0;
				destrect.Y = 0;

				destrect.Width = fullimage.Width;
				destrect.Height = fullimage.Height;

				imageDestrect = imageCutout;
				chunkdistanceDestrect = chunkdistanceCutout;
				headerDestrect = headerCutout;
			}
			else
			{
				if (mSizeMode == PictureBoxSizeMode.StretchImage)
				{
					if (mbFitToWindow)
					{
						destrect.X = 0;
						destrect.Y = 0;

						destrect.Width = mPictureBox.Width;
						destrect.Height = mPictureBox.Height;

						// Canvas coordinates map to box pixels by the ratio of box size to canvas
						// size, in integer arithmetic. A cutout at x = 640 on a 1000-wide canvas
						// in a 200-wide box lands at 200*640/1000 = 128; multiplying before
						// dividing leaves a single truncation.
						imageDestrect.X = mPictureBox.Width * imageCutout.Left / srcrect.Width;
						imageDestrect.Y = mPictureBox.Height * imageCutout.Top / srcrect.Height;
						imageDestrect.Width = mPictureBox.Width * imageCutout.Width / srcrect.Width;
						imageDestrect.Height = mPictureBox.Height * imageCutout.Height / srcrect.Height;

						chunkdistanceDestrect.X = mPictureBox.Width * chunkdistanceCutout.Left / srcrect.Width;
						chunkdistanceDestrect.Y = mPictureBox.Height * chunkdistanceCutout.Top / srcrect.Height;
						chunkdistanceDestrect.Width = mPictureBox.Width * chunkdistanceCutout.Width / srcrect.Width;
						chunkdistanceDestrect.Height = mPictureBox.Height * chunkdistanceCutout.Height / srcrect.Height;

						headerDestrect.X = mPictureBox.Width * headerCutout.Left / srcrect.Width;
						headerDestrect.Y = mPictureBox.Height * headerCutout.Top / srcrect.Height;
						headerDestrect.Width = mPictureBox.Width * headerCutout.Width / srcrect.Width;
						headerDestrect.Height = mPictureBox.Height * headerCutout.Height / srcrect.Height;
					

					}
					else
					{
						destrect.X = 0;
						destrect.Y = 0;

						destrect.Width = mPictureBox.Width;
						destrect.Height = mPictureBox.Height;

						// Zoomed destination rectangles are truncated rather than rounded, so 640
						// at factor 1.2589 gives a width of 805 here while the box width above is
						// 806.
						imageDestrect.X = (int)(imageCutout.X * mZoomFactor);
						imageDestrect.Y = (int)(imageCutout.Y * mZoomFactor);
						imageDestrect.Width = (int)(imageCutout.Width * mZoomFactor);
						imageDestrect.Height = (int)(imageCutout.Height * mZoomFactor);

						chunkdistanceDestrect.X = (int)(chunkdistanceCutout.X * mZoomFactor);
						chunkdistanceDestrect.Y = (int)(chunkdistanceCutout.Y * mZoomFactor);
						chunkdistanceDestrect.Width = (int)(chunkdistanceCutout.Width * mZoomFactor);
						chunkdistanceDestrect.Height = (int)(chunkdistanceCutout.Height * mZoomFactor);

						headerDestrect.X = (int)(headerCutout.X * mZoomFactor);
						headerDestrect.Y = (int)(headerCutout.Y * mZoomFactor);
						headerDestrect.Width = (int)(headerCutout.Width * mZoomFactor);
						headerDestrect.Height = (int)(headerCutout.Height * mZoomFactor);
					}
				}
				else
				{
					destrect.X = 0;
					destrect.Y = 0;

					destrect.Width = mPictureBox.Width;
					destrect.Height = mPictureBox.Height;

					// The destination is the same clipped canvas region shifted so that srcrect's
					// corner sits at the box origin: with srcrect starting at 300, the distance
					// region 640..700 lands at 340..400.
					imageDestrect = srcrect;
					imageDestrect.Intersect(imageCutout);
					imageDestrect.Offset(srcrect.X * -1, srcrect.Y * -1);


					chunkdistanceDestrect = srcrect;
					chunkdistanceDestrect.Intersect(chunkdistanceCutout);
					chunkdistanceDestrect.Offset(srcrect.X * -1, srcrect.Y * -1);


					headerDestrect = srcrect;
					headerDestrect.Intersect(headerCutout);
					headerDestrect.Offset(srcrect.X * -1, srcrect.Y * -1);
				}
			}	

			// set the new position
			mPictureBox.Location = mypoint;
			// draw the image
			try
			{
				// These modes govern the scaling done by DrawImage, which stretches each source
				// rectangle into its destination rectangle.
				e.Graphics.InterpolationMode = mInterpolationMode;
				e.Graphics.SmoothingMode = mSmoothingMode;

				if (mShowImage)
				{
					e.Graphics.DrawImage(bitmap, imageDestrect, imageSrcrect.Left, imageSrcrect.Top, imageSrcrect.Width, imageSrcrect.Height, GraphicsUnit.Pixel);
				}

				if (drawdistanceimage == true)
				{
					e.Graphics.DrawImage(chunkbitmap, chunkdistanceDestrect, chunkdistanceSrcrect.Left, chunkdistanceSrcrect.Top, chunkdistanceSrcrect.Width, chunkdistanceSrcrect.Height, GraphicsUnit.Pixel);
				}

				if (mShowHeader)
				{
					e.Graphics.DrawImage(headerbitmap, headerDestrect, headerSrcrect.Left, headerSrcrect.Top, headerSrcrect.Width, headerSrcrect.Height, GraphicsUnit.Pixel);
				}
			}
			catch
			{
				// A drawing failure is reported with a message box, and the method goes on to the
				// cleanup below.
				MessageBox.Show("Exception while refreh image window");
			}
			// The header and a distance placeholder are drawn anew for each paint.
			if (headerbitmap != null)
				headerbitmap.Dispose();
			// The distance bitmap is disposed only when it is the placeholder made in this paint;
			// the slot's own distance bitmap is kept for later repaints.
			if (chunkbitmap != null && chunkbitmap != mImageData[idx_draw_image].chunkdistancebmp)
				chunkbitmap.Dispose();
		}

		/// <summary>
		/// Returns true when the caller must replace bitmap with a fresh width x height bitmap of
		/// the given format. For null it first allocates one, so the caller's Dispose has an object
		/// to act on. If size and format match but the last bitmap wrapped a BGAPI buffer, it
		/// clears mbUseBGAPIBuffer and still returns true, so later LockBits writes go to memory
		/// the bitmap owns.
		/// </summary>
		private bool NeedToReallocBitmap(ref Bitmap bitmap, Int32 w, Int32 h, System.Drawing.Imaging.PixelFormat format)
		{
			if (bitmap == null)
			{
				bitmap = new Bitmap(w, h, format);
				return true;
			}

			if (bitmap.Width != w) return true;
			if (bitmap.Height != h) return true;
			if (bitmap.PixelFormat != format) return true;
			if (mbUseBGAPIBuffer) // no image buffer reuse possible because image format has changed anyway
			{
				mbUseBGAPIBuffer = false;
				return true;
			}
			return false;
		}

		//==================================================================
		// Create Bitmap from BGAPIs Image
		//==================================================================
		public unsafe void CreateBitmap(ref BGAPI.Image image, ref Bitmap bitmap, BGAPI_ChunkId chunkid)
		{
			// Converts one BGAPI image into bitmap, replacing or reusing the bitmap passed in.
			// chunkid selects the main image or the REAL3D distance chunk. Pixel format and
			// convert mode then choose between a BGAPI transform into a locked bitmap, a raw byte
			// copy, or wrapping the BGAPI buffer in an 8-bit indexed bitmap that shows raw bytes
			// as gray. Wrapped bitmaps share memory with the image buffer rather than copying it,
			// and any failure draws the error image.
			int err = 0;
			System.Drawing.Imaging.ColorPalette palette;
			System.Drawing.Imaging.PixelFormat DestPixelFormat = System.Drawing.Imaging.PixelFormat.Undefined;
			// convertMode starts as the control's setting but is forced to NONE for the distance
			// chunk.
			TransformationType convertMode = mConvertImage;
			BGAPI_ImageStatus status = BGAPI_ImageStatus.BGAPI_IMAGESTATUS_NOERROR;
			int width = 0;
			int height = 0;
			int buflen = 0;
			IntPtr bufferAddress = new IntPtr(0);

			int sourcePixelFormat = 0;
			int stride = 0;

			image.getPixelFormat(ref sourcePixelFormat);
			image.getSize(ref width, ref height);
			image.getImageLength(ref buflen);
			image.getState(ref status);

			// The camera's size field is set from the image before any branch runs; ErrorImage
			// overwrites it with 100x100 on failure.
			mCamera.CurrentImageSize = new Size(width, height);

			if (chunkid == BGAPI_ChunkId.BGAPI_CHUNKID_IMAGE)
			{
				err = image.get(ref bufferAddress);

				// In BEFORECAPTURE mode a frame with a bad status goes to the error image, because
				// err becomes 0, which is not FNC_NO_ERROR.
				if (convertMode == TransformationType.BEFORECAPTURE)
					if (status != BGAPI_ImageStatus.BGAPI_IMAGESTATUS_NOERROR)
						err = 0;
			}
			else if (chunkid == BGAPI_ChunkId.BGAPI_CHUNKID_REAL3D)
			{
				int chunkcount = 0;
				err = image.getChunkOfData(chunkid, ref bufferAddress, ref chunkcount);
				// Unsupported chunk: bitmap becomes null, which the paint handler replaces with a
				// text placeholder, and the first time this happens distance display is switched
				// off as well.
				if (err == FNC_NOT_SUPPORTED)
				{
					if(bitmap!=null)
					{
						bitmap.Dispose();
						bitmap = null;
					}

					if(mStartWithDistance)
					{
						mShowChunkDistance = false;
						mStartWithDistance = false;
					}

					return;
				}

				// The chunk length replaces the image length for the copy branches. NONE makes
				// every format except BGR8 take its copy or wrap path.
				buflen = chunkcount;
				convertMode = TransformationType.NONE;
			}
			else
				err = FNC_NOT_SUPPORTED;

			if (err != FNC_NO_ERROR)
			{
				ErrorImage(ref bitmap);
			}
			else
			{
				// BGR8 is transformed by BGAPI in NONE and AFTERCAPTURE modes; only BEFORECAPTURE
				// copies its bytes as they are.
				if (sourcePixelFormat == PIXELFORMAT_BGR8_PACKED)
				{
					if ((TransformationType.NONE == convertMode) || (TransformationType.AFTERCAPTURE == convertMode))
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						image.setDestinationPixelFormat(PIXELFORMAT_BGR8_PACKED);
						// The transform buffer length replaces buflen and bounds what doTransform
						// writes into the locked bitmap; the transform settings are reset before
						// the result is checked.
						image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format
						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						// LockBits exposes the bitmap's pixel memory at Scan0 for doTransform, and
						// UnlockBits must follow before the bitmap can be drawn.
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
						err = image.doTransform(bitmapData.Scan0, buflen);
						bitmap.UnlockBits(bitmapData);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);

						// Copies buflen bytes into the bitmap as one block; buflen is the image
						// length here, or the chunk length for the distance chunk.
						byte *dstPtr = (byte *)bitmapData.Scan0;
						byte *srcPtr = (byte *)bufferAddress.ToPointer();
	
						// use unsafe function memcpy
						for (int i = 0; i < buflen; i++)
						{
							dstPtr[i] = srcPtr[i];
						}

						bitmap.UnlockBits(bitmapData);
					}
				}
				else if (sourcePixelFormat == PIXELFORMAT_RGB8_PACKED)
				{
					// RGB8 is transformed only in AFTERCAPTURE mode; in any other mode its bytes
					// are copied unchanged into the 24-bit bitmap.
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						image.setDestinationPixelFormat(PIXELFORMAT_BGR8_PACKED);
						image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format
						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
						err = image.doTransform(bitmapData.Scan0, buflen);
						bitmap.UnlockBits(bitmapData);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);

						byte *dstPtr = (byte *)bitmapData.Scan0;
						byte *srcPtr = (byte *)bufferAddress.ToPointer();
	
						// use unsafe function memcpy
						for (int i = 0; i < buflen; i++)
						{
							dstPtr[i] = srcPtr[i];
						}

						bitmap.UnlockBits(bitmapData);
					}
				}
				else if (sourcePixelFormat == PIXELFORMAT_MONO8)
				{
					// no destination format selectable
					stride = width;
					// Mono8 bytes are copied into an 8-bit indexed bitmap and given a gray
					// palette, whatever the convert mode.
					DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;
					//Reallocate bitmap if needed
					if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
					{
						bitmap.Dispose();
						bitmap = new Bitmap(width, height, DestPixelFormat);
					}
					System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
					System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);

					byte *dstPtr = (byte *)bitmapData.Scan0;
					byte *srcPtr = (byte *)bufferAddress.ToPointer();
	
					// use unsafe function memcpy
					for (int i = 0; i < buflen; i++)
					{
						dstPtr[i] = srcPtr[i];
					}
				
					bitmap.UnlockBits(bitmapData);

					// Gray ramp: entry c becomes (255*c)/255 = c, so byte value 128 shows as RGB
					// 128,128,128. Palette returns a copy, so it must be assigned back to take
					// effect.
					palette = bitmap.Palette;
					int mono_depth = 256;
					// * Standard code: Build the mono ramp
					for (uint c = 0; c < mono_depth; c ++)
					{
						uint y = (uint)((255 * c) / (mono_depth - 1));
						palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
					}
					bitmap.Palette = palette;
				}
				else if ((sourcePixelFormat == PIXELFORMAT_BAYER_GR8) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_RG8) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_GB8) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_BG8))
				{
					// Bayer8 is converted to BGR8 by BGAPI only in AFTERCAPTURE mode, and each
					// BGAPI step runs only if the one before it succeeded.
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						err = image.setDestinationPixelFormat(PIXELFORMAT_BGR8_PACKED);
						if (err == FNC_NO_ERROR)
							err = image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format
						if (err == FNC_NO_ERROR)
						{
							System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
							System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
							err = image.doTransform(bitmapData.Scan0, buflen);
							bitmap.UnlockBits(bitmapData);
						}
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						// Without conversion the raw Bayer mosaic is wrapped in place as an 8-bit
						// gray bitmap whose stride equals the width. Setting mbUseBGAPIBuffer
						// makes the next NeedToReallocBitmap call demand a fresh bitmap.
						stride = width;
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width, height, stride, DestPixelFormat, bufferAddress);

						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else if (sourcePixelFormat == PIXELFORMAT_RGB8_PLANAR)
				{
					// no destination format selectable
					stride = width;
					// The three 8-bit planes are shown stacked as one gray image of height*3 rows
					// over the BGAPI buffer.
					DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

					mbUseBGAPIBuffer = true;
					if (bitmap != null) bitmap.Dispose();
					bitmap = new Bitmap(width, height * 3, stride, DestPixelFormat, bufferAddress);

					palette = bitmap.Palette;
					int mono_depth = 256;
					// * Standard code: Build the mono ramp
					for (uint c = 0; c < mono_depth; c ++)
					{
						uint y = (uint)((255 * c) / (mono_depth - 1));
						palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
					}
					bitmap.Palette = palette;
				}
				else if ((sourcePixelFormat == PIXELFORMAT_RGB10_PACKED) ||
					(sourcePixelFormat == PIXELFORMAT_BGR10_PACKED) ||
					(sourcePixelFormat == PIXELFORMAT_RGB12_PACKED) ||
					(sourcePixelFormat == PIXELFORMAT_BGR12_PACKED))
				{
					// 10- and 12-bit packed RGB/BGR: AFTERCAPTURE converts to BGR8; otherwise each
					// row is shown as width*3*2 gray byte columns.
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						image.setDestinationPixelFormat(PIXELFORMAT_BGR8_PACKED);
						image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format
						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
						err = image.doTransform(bitmapData.Scan0, buflen);
						bitmap.UnlockBits(bitmapData);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						stride = width;
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width * 3 * 2, height, stride * 3 * 2, DestPixelFormat, bufferAddress);

						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else if ((sourcePixelFormat == PIXELFORMAT_MONO10) ||
					(sourcePixelFormat == PIXELFORMAT_MONO12) ||
					(sourcePixelFormat == PIXELFORMAT_MONO14) ||
					(sourcePixelFormat == PIXELFORMAT_MONO16))
				{
					stride = width;
					DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						// Mono10 to Mono16: the transform to Mono8 writes back into the image
						// buffer itself, which is then wrapped. Without conversion each pixel is
						// shown as two gray byte columns (width*2).
						err = image.setDestinationPixelFormat(PIXELFORMAT_MONO8);
						if (err == FNC_NO_ERROR)
						{
							image.getTransformBufferLength(ref buflen);
							err = image.doTransform(bufferAddress, buflen);
							image.resetTransformSettings();
							if (bitmap != null) bitmap.Dispose();
							// The bitmap is replaced only on success; on failure ErrorImage works
							// on whatever bitmap was passed in.
							bitmap = new Bitmap(width, height, stride, DestPixelFormat, bufferAddress);
						}
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width * 2, height, stride * 2, DestPixelFormat, bufferAddress);
						err = FNC_NO_ERROR;
					}

					// The palette is built only when a wrapped 8-bit bitmap exists; after a
					// failure the 24-bit error image is left as it is.
					if (err == FNC_NO_ERROR)
					{
						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else if ((sourcePixelFormat == PIXELFORMAT_BAYER_GR10) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_RG10) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_GB10) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_BG10) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_GR12) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_RG12) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_GB12) ||
					(sourcePixelFormat == PIXELFORMAT_BAYER_BG12))
				{
					// Bayer10/12 follow the Bayer8 pattern, except that unconverted data is shown
					// with two byte columns per pixel.
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						image.setDestinationPixelFormat(PIXELFORMAT_BGR8_PACKED);
						image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format
						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
						err = image.doTransform(bitmapData.Scan0, buflen);
						bitmap.UnlockBits(bitmapData);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						stride = width;
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width * 2, height, stride * 2, DestPixelFormat, bufferAddress);

						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else if ((sourcePixelFormat == PIXELFORMAT_RGB10_PLANAR) ||
					(sourcePixelFormat == PIXELFORMAT_RGB12_PLANAR) ||
					(sourcePixelFormat == PIXELFORMAT_RGB16_PLANAR))
				{
					// Planar 10 to 16 bit: AFTERCAPTURE transforms to RGB8 planar into an owned
					// bitmap of three stacked planes. Otherwise the buffer is wrapped with two
					// byte columns per pixel and the three planes stacked.
					DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height * 3, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height * 3, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						image.setDestinationPixelFormat(PIXELFORMAT_RGB8_PLANAR);
						image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format, all three planes
						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height * 3);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
						err = image.doTransform(bitmapData.Scan0, buflen);
						bitmap.UnlockBits(bitmapData);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						stride = width;
						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width * 2, height * 3, stride * 2, DestPixelFormat, bufferAddress);
						err = FNC_NO_ERROR;
					}

					// As in the mono branch, the palette is applied only after success.
					if (err == FNC_NO_ERROR)
					{
						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else if ((sourcePixelFormat == PIXELFORMAT_YUV411_PACKED) ||
					(sourcePixelFormat == PIXELFORMAT_YUV422_PACKED) ||
					(sourcePixelFormat == PIXELFORMAT_YUV444_PACKED))
				{
					// YUV: AFTERCAPTURE converts to BGR8; otherwise the raw bytes are shown as a
					// gray image whose row width is the row's byte count.
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
						//Reallocate bitmap if needed
						if (NeedToReallocBitmap(ref bitmap, width, height, DestPixelFormat))
						{
							bitmap.Dispose();
							bitmap = new Bitmap(width, height, DestPixelFormat);
						}

						// Set the desired BGAPI format and get the length of the transformation buffer length
						image.setDestinationPixelFormat(PIXELFORMAT_BGR8_PACKED);
						image.getTransformBufferLength(ref buflen);

						// Convert raw image to destination pixel format
						System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, width, height);
						System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
						err = image.doTransform(bitmapData.Scan0, buflen);
						bitmap.UnlockBits(bitmapData);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						// Bits 16 to 23 of the format code give bits per pixel. YUV411 has 12
						// bits, or 1.5 bytes, so a 1001-pixel row becomes (int)1501.5 = 1501
						// bytes.
						double byteperpixel = ((sourcePixelFormat & 0x00FF0000) >> 16) / 8.0;

						width = (int)(width * byteperpixel);

						// if image is not dividable by 4 in horizontal direction, add padding
						if (width % 4 != 0)
						{
							// A wrapped bitmap needs a stride divisible by 4, so 1501 gets 3 pad
							// bytes to reach 1504. Rows are widened in place inside the BGAPI
							// buffer, which must have room for height*padBytes extra bytes.
							int padBytes = 4 - width % 4;
							byte* srcPtr = (byte *)bufferAddress.ToPointer();

							// Rows are moved last to first, and each row right to left, so no byte
							// is overwritten before it is read. Row r moves by padBytes*(r-1):
							// with width 6, padBytes 2 and two rows, row 2 bytes 6..11 go to 8..13
							// and bytes 14 and 15 are zeroed; row 1 stays at 0..5, with bytes 6
							// and 7 zeroed.
							for (int row = height; row > 0; row--)
							{
								int rowShift = padBytes*(row - 1);

								for (int col = 0; col < width; col++)
								{
									int origin = row*width-col - 1;
									int target = origin + rowShift;
									srcPtr[target] = srcPtr[origin];
								}

								// This zeroes the padBytes padding bytes at the end of the widened row.
								for (int pad = 1; pad <= padBytes; pad++)
									srcPtr[(width + padBytes) * row - pad] = 0;
							}

							width += padBytes;
						}

						stride = width;
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width, height, stride, DestPixelFormat, bufferAddress);

						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else if ((sourcePixelFormat == PIXELFORMAT_MONO12_PACKED) || (sourcePixelFormat == PIXELFORMAT_MONO10_PACKED))
				{
					// Packed Mono10/12: AFTERCAPTURE unpacks to Mono8 inside the image buffer and
					// wraps it. The bitmap is wrapped whether or not the transform succeeded, then
					// replaced by the error image on failure.
					if (TransformationType.AFTERCAPTURE == convertMode)
					{
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;
						stride = width;
						err = image.setDestinationPixelFormat(PIXELFORMAT_MONO8);
						if (err == FNC_NO_ERROR)
						{
							err = image.getTransformBufferLength(ref buflen);
							if (err == FNC_NO_ERROR)
								err = image.doTransform(bufferAddress, buflen);
						}
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width, height, stride, DestPixelFormat, bufferAddress);
						image.resetTransformSettings();
						if (err != FNC_NO_ERROR)
							ErrorImage(ref bitmap);
					}
					else
					{
						// Unconverted packed mono is shown as raw bytes: 12 bits per pixel is 1.5
						// bytes, so width 640 becomes 960 bytes, which is already divisible by 4
						// and left unpadded.
						double byteperpixel = ((sourcePixelFormat & 0x00FF0000) >> 16) / 8.0;

						width = (int)(width * byteperpixel);

						// if image is not dividable by 4 in horizontal direction, add padding
						if (width % 4 != 0)
						{
							int padBytes = 4 - width % 4;
							byte* srcPtr = (byte *)bufferAddress.ToPointer();

							for (int row = height; row > 0; row--)
							{
								int rowShift = padBytes*(row - 1);

								for (int col = 0; col < width; col++)
								{
									int origin = row*width-col - 1;
									int target = origin + rowShift;
									srcPtr[target] = srcPtr[origin];
								}

								// Same in-place row widening as in the YUV branch.
								for (int pad = 1; pad <= padBytes; pad++)
									srcPtr[(width + padBytes) * row - pad] = 0;
							}

							width += padBytes;
						}

						stride = width;
						DestPixelFormat = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;//Grey;

						mbUseBGAPIBuffer = true;
						if (bitmap != null) bitmap.Dispose();
						bitmap = new Bitmap(width, height, stride, DestPixelFormat, bufferAddress);
						err = FNC_NO_ERROR;
					}

					if (err == FNC_NO_ERROR)
					{
						palette = bitmap.Palette;
						int mono_depth = 256;
						// * Standard code: Build the mono ramp
						for (uint c = 0; c < mono_depth; c ++)
						{
							uint y = (uint)((255 * c) / (mono_depth - 1));
							palette.Entries[c] = System.Drawing.Color.FromArgb(255, (Int32)(y), (Int32)(y), (Int32)(y));
						}
						bitmap.Palette = palette;
					}
				}
				else
				{
					// Pixel formats not handled above get the error image.
					ErrorImage(ref bitmap);
				}
			}
		}


		/// <summary>
		/// Draws a 100x100 24-bit red X into bitmap, reusing it when size and format already match,
		/// and reports 100x100 as the current image size.
		/// </summary>
		private void ErrorImage(ref Bitmap bitmap)
		{
			System.Drawing.Imaging.PixelFormat format = System.Drawing.Imaging.PixelFormat.Format24bppRgb;//RGB;
			Int32 width = 100;
			Int32 height = 100;
			// 300 bytes per row is a multiple of 4, so it equals the GDI+ stride, and one
			// contiguous Marshal.Copy lines up with the rows.
			Int32 line_len = 3 * width;

			mCamera.CurrentImageSize = new Size(width, height);

			byte[] errorPixels = new byte[height * line_len];

			if (bitmap != null)
			{
				//Reallocate bitmap if needed
				if (NeedToReallocBitmap(ref bitmap, width, height, format))
				{
					bitmap.Dispose();
					bitmap = new Bitmap(width, height, format);
				}
			}
			else
				bitmap = new Bitmap(width, height, format);
			Rectangle rec = new Rectangle(0, 0, width, height);
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);

			for (int i = 0; i < height; i++)
			{
				// Row 0 marks only its two corner pixels. Offset +2 is the red byte because GDI+
				// stores 24-bit pixels as blue, green, red.
				if (i == 0)
				{
					errorPixels[2] = 255;
					errorPixels[(width - 1) * 3 + 2] = 255;
					continue;
				}
				// For row i, the first pair lights the red bytes of pixels i and i-1, a main
				// diagonal two pixels wide. The second pair lights pixels 100-i and 99-i, the
				// anti-diagonal; for i = 1 that is pixels 1, 0, 99 and 98.
				errorPixels[i * width * 3 + i * 3 + 2] = 255;
				errorPixels[i * width * 3 + i * 3 - 1] = 255;
				errorPixels[i * width * 3 + width * 3 - i * 3 + 2] = 255;
				errorPixels[i * width * 3 + width * 3 - i * 3 - 1] = 255;
			}
					
			System.Runtime.InteropServices.Marshal.Copy(errorPixels, 0, bitmapData.Scan0, height * line_len);
			bitmap.UnlockBits(bitmapData);
		}

		/// <summary>
		/// Formats the image header as lines of four 32-bit hex words, choosing one of three
		/// layouts by the start pattern; any pattern other than the two checked here is read with
		/// the third layout.
		/// </summary>
		public string createImageHeaderString(ref BGAPI_ImageHeader header)
		{
			string headerstring = "";

			if (header.StartPattern.value == 0x99992DD2)
			{
				headerstring += header.v1.uiIdentifier.ToString("x8") + " " +
					header.v1.uiFrameCounter.ToString("x8") + " " +
					header.v1.usConfigurationC0.ToString("x4") + header.v1.usConfigurationC1.ToString("x4") + " " +
					header.v1.usFrameStartPositionX.ToString("x4") + header.v1.usFrameStartPositionY.ToString("x4") + "\n" +
					header.v1.usFrameExtensionX.ToString("x4") + header.v1.usFrameExtensionY.ToString("x4") + " " +
					header.v1.uiUserDefined.ToString("x8") + " " +
					header.v1.uiExposure.ToString("x8") + " " +
					header.v1.uiGain.ToString("x8") + "\n" +
					header.v1.ucGain0.ToString("x2") + header.v1.ucGain1.ToString("x2") + header.v1.ucGain2.ToString("x2") + header.v1.ucGain3.ToString("x2") + " " +
					header.v1.uiStatus.ToString("x8") + " " +
					header.v1.usConfigurationExpC2.ToString("x4") + header.v1.usConfigurationExpC3.ToString("x4") + " " +
					header.v1.uiNotDefinedV1[0].ToString("x8") + "\n";
				// After the three field lines, i = 1, 5, ..., 45 adds twelve all-zero lines, and a
				// last line ends with the stop pattern.
				for (int i = 1; i < 48; i += 4)
					headerstring += "00000000 00000000 00000000 00000000\n";
				headerstring += "00000000 00000000 00000000 " + header.v1.uiStopPattern.ToString("x8") + "\n";
			}
			else if (header.StartPattern.value == 0x1A2A3A4A)
			{
				headerstring += header.v2.uiStartPattern.ToString("x8") + " " +
					header.v2.uiIdentifier.ToString("x8") + " " +
					header.v2.uiMaster0.ToString("x8") + header.v2.uiMaster1.ToString("x8") + "\n" +
					header.v2.uiFormat0.ToString("x8") + " " +
					header.v2.uiFormat1.ToString("x8") + " " +
					header.v2.uiFormatConfig.ToString("x8") + " " +
					header.v2.uiBitMode.ToString("x8") + "\n" +
					header.v2.uiExposureValue.ToString("x8") + " " +
					header.v2.uiExposureControl.ToString("x8") + " " +
					header.v2.uiGain.ToString("x8") + " " +
					header.v2.uiOffset.ToString("x8") + "\n" +
					header.v2.uiDigitalIO.ToString("x8") + " " +
					header.v2.uiFlashDelay.ToString("x8") + " " +
					header.v2.uiTrigger.ToString("x8") + " " +
					header.v2.uiTriggerDelay.ToString("x8") + "\n" +
					header.v2.uiTestpattern.ToString("x8") + " " +
					header.v2.uiPixelGainRed.ToString("x8") + " " +
					header.v2.uiPixelGainBlue.ToString("x8") + " " +
					header.v2.uiPixelGainGreenRed.ToString("x8") + "\n" +
					header.v2.uiPixelGainGreenBlue.ToString("x8") + " " +
					header.v2.usFrameStartPositionX.ToString("x4") + header.v2.usFrameStartPositionY.ToString("x4") + " " +
					header.v2.usFrameExtensionX.ToString("x4") + header.v2.usFrameExtensionY.ToString("x4") + " " +
					header.v2.uiLineCounter.ToString("x8") + "\n" +
					header.v2.uiSubFrameLength.ToString("x8") + " " +
					header.v2.uiFrameCounter.ToString("x8") + " " +
					header.v2.uiUserDefined.ToString("x8") + " " +
					header.v2.uiTemperature.ToString("x8") + "\n" +
					header.v2.uiSequencer.ToString("x8") + " " +
					header.v2.uiDataFormat.ToString("x8") + " " +
					header.v2.uiTimeStamp.ToString("x8") + header.v2.uiNotDefined[0].ToString("x8") + "\n";

				// i = 1, 5, ..., 25 prints uiNotDefined[1] through [28] in seven lines. [0] went
				// on the line above, and [29] through [31] share the closing line with the stop
				// pattern.
				for (int i = 1; i < 29; i += 4)
					headerstring += header.v2.uiNotDefined[i + 0].ToString("x8") + " " +
									header.v2.uiNotDefined[i + 1].ToString("x8") + " " + 
									header.v2.uiNotDefined[i + 2].ToString("x8") + " " + 
									header.v2.uiNotDefined[i + 3].ToString("x8") + "\n";

				headerstring += header.v2.uiNotDefined[29].ToString("x8") + " " +
								header.v2.uiNotDefined[30].ToString("x8") + " " +
								header.v2.uiNotDefined[31].ToString("x8") + " " +
								header.v2.uiStopPattern.ToString("x8") + "\n";
				
			}
			else
			{
				headerstring += header.v3.uiStartPattern.ToString("x8") + " " +
					header.v3.uiReserved0.ToString("x8") + " " +
					header.v3.uiReserved1.ToString("x8") + " " +
					header.v3.uiReserved2.ToString("x8") + "\n" +
					header.v3.uiReserved3.ToString("x8") + " " +
					header.v3.usPartialScanStartX.ToString("x4") + header.v3.usPartialScanStartY.ToString("x4") + " " +
					header.v3.usPartialScanWidth.ToString("x4") + header.v3.usPartialScanHeight.ToString("x4") + " " +
					header.v3.uiPixelFormat.ToString("x8") + "\n" +
					header.v3.uiReserved4.ToString("x8") + " " +
					header.v3.ucBinningX.ToString("x2") + header.v3.ucBinningY.ToString("x2") + 
					header.v3.ucSubsamplingX.ToString("x2") + header.v3.ucSubsamplingY.ToString("x2") + " " +
					header.v3.uiMaster0.ToString("x8") + " " +
					header.v3.uiDigitizationTaps.ToString("x8") + "\n" +
					header.v3.uiSensorClock.ToString("x8") + " " +
					header.v3.uiExposure1.ToString("x8") + " " +
					header.v3.uiMeasuredExposure1.ToString("x8") + " " +
					header.v3.uiReserved5.ToString("x8") + "\n" +
					header.v3.uiReserved6.ToString("x8") + " " +
					header.v3.uiReserved7.ToString("x8") + " " +
					header.v3.uiReserved8.ToString("x8") + " " +
					header.v3.uiReserved9.ToString("x8") + "\n" +
					header.v3.uiReserved10.ToString("x8") + " " +
					header.v3.usAnalogGain.ToString("x4") + header.v3.usAnalogOffset.ToString("x4") + " " +
					header.v3.uiReserved11.ToString("x8") + " " +
					header.v3.uiReserved12.ToString("x8") + "\n" +
					header.v3.uiReserved13.ToString("x8") + " " +
					header.v3.usPixelGainRed.ToString("x4") + header.v3.usPixelGainGreenRed.ToString("x4") + " " +
					header.v3.usPixelGainBlue.ToString("x4") + header.v3.usPixelGainGreenBlue.ToString("x4") + " " +
					header.v3.uiSequencerConfig0.ToString("x8") + "\n" +
					header.v3.uiSequencerConfig1.ToString("x8") + " " +
					header.v3.uiFrameCounter.ToString("x8") + " " +
					header.v3.uiTriggerCounter.ToString("x8") + " " +
					header.v3.uiLostImageCounter.ToString("x8") + "\n" +
					header.v3.uiNotDefined0.ToString("x8") + " " +
					header.v3.uiTriggerInfo.ToString("x8") + " " +
					header.v3.uiNotDefined1.ToString("x8") + " " +
					header.v3.uiReserved14.ToString("x8") + "\n" +
					header.v3.uiNotDefined2.ToString("x8") + " " +
					header.v3.uiRequestID.ToString("x8") + " " +
					header.v3.uiIPAddress.ToString("x8") + " " +
					header.v3.uiTemperature.ToString("x8") + "\n";
				// i = 0, 4, ..., 16 prints uiNotDefined[0] through [19] in five lines, and [20]
				// through [22] share the closing line with the stop pattern.
				for (int i = 0; i < 20; i += 4)
					headerstring += header.v3.uiNotDefined[i + 0].ToString("x8") + " " +
						header.v3.uiNotDefined[i + 1].ToString("x8") + " " +
						header.v3.uiNotDefined[i + 2].ToString("x8") + " " +
						header.v3.uiNotDefined[i + 3].ToString("x8") + "\n";
				headerstring += header.v3.uiNotDefined[20].ToString("x8") + " " +
					header.v3.uiNotDefined[21].ToString("x8") + " " +
					header.v3.uiNotDefined[22].ToString("x8") + " " +
					header.v3.uiStopPattern.ToString("x8") + "\n";

			}

			return headerstring;
		}

	}
}
