/*
 * Shows one camera feature as a collapsible row inside a PropPanel: a title button whose icon
 * reflects the feature's current state, and, once expanded, the matching Extended_API_controls
 * editor placed beneath it. The Type passed to the constructor drives two parallel if-else chains.
 * One is in getPropState, which queries the camera and folds one or more BGAPI_FeatureState
 * results into a single BPropState. The other is in CreatePropStateControl, which builds the
 * editor. Clicking the button, or the small square to its left, toggles between building the
 * editor and disposing it, resizes this row and then asks the parent PropPanel to relayout. The
 * collapsed size is fixed at construction in baseWidth and baseHeight and restored on each
 * collapse, while every repaint of the button queries the camera again to pick its icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer {
    /// <summary>
    /// The Type given to the constructor must equal one of the Extended_API_controls types named in
    /// both chains below. For any other Type, getPropState returns ERROR and a click shows the
    /// error box, because no editor is built.
    /// </summary>
    public class PropControl : UserControl {
        #region Fields
        /// <summary>
        /// Designer container that owns the image list; Dispose releases it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Source of the scroll position forwarded on every resize; it can be replaced after
        /// construction through BasePanel.
        /// </summary>
        private PropPanel basePanel;
        /// <summary>
        /// Expanded editor, or null while the row is collapsed. button1_Click uses exactly this
        /// null test to decide whether to expand or collapse, so it has to go back to null after
        /// disposal.
        /// </summary>
        private Extended_API_controls.PropStateControl control;
        /// <summary>
        /// Title button; its Click handler toggles the editor and its Paint handler picks the state
        /// icon.
        /// </summary>
        private Button button1;
        /// <summary>
        /// Icon list for button1. Its ImageSize width enters the constructor's width calculation
        /// twice, and button1_Paint picks an entry by the numeric value of the current BPropState.
        /// </summary>
        private ImageList imageList2;

        /// <summary>
        /// Compared with == against typeof(...) in both chains, so only the exact type matches; a
        /// subclass of a listed control falls through to the error paths.
        /// </summary>
        private Type TypeOfControl;

        /// <summary>
        /// Passed to every editor that is built and queried on every getPropState call. Several
        /// branches cast it to MyCamera, so for those feature types the runtime object has to be a
        /// MyCamera or the cast throws.
        /// </summary>
        BGAPI.Camera bgapiCamera;
        /// <summary>
        /// Handed only to the editors whose constructors take a CameraForm.
        /// </summary>
        CameraForm mCameraForm;
        object additionparam;

        /// <summary>
        /// Collapsed size, captured at the end of the constructor and restored when the editor is
        /// closed; ResizeControl also reuses baseHeight as the height above the editor.
        /// </summary>
        private int baseHeight = 0;
        private int baseWidth = 0;
        /// <summary>
        /// Client-area square of w by h pixels that MouseDown treats as a second toggle target; x
        /// and y are fixed in the constructor.
        /// </summary>
        private int w = 8;
        private int h = 8;
        private int x = 0;
        private int y = 0;

        /// <summary>
        /// Left offset of both the button and the expanded editor, also added into the row widths
        /// so the offset is not cut off.
        /// </summary>
        private const int xpadding = 15;
        /// <summary>
        /// Vertical gap between button and editor, added twice to the expanded height: once above
        /// the editor and once below it.
        /// </summary>
        private const int ypadding = 4;
        /// <summary>
        /// Extra width added to the row beyond the button, in both constructor branches and in
        /// baseWidth.
        /// </summary>
        private const int xscrollbarwidth = 20;
        #endregion
        #region Propertys
        /// <summary>
        /// Panel whose AutoScrollPosition is forwarded when the row resizes. button1_Click reads
        /// the position from here but calls ResizePanel on Parent, which it casts to PropPanel.
        /// </summary>
        public PropPanel BasePanel {
            get { return this.basePanel; }
            set { this.basePanel = value; }
        }
        /// <summary>
        /// Returns the expanded editor, or null while the row is collapsed, so callers have to test
        /// for null.
        /// </summary>
        public Extended_API_controls.PropStateControl PropStateControlRef { get { return this.control; } }
        #endregion
        #region Construktor
        /// <summary>
        /// bgapiCamera is taken by ref, but only its current reference is copied into the field.
        /// Assigning a different camera to the caller's variable afterwards therefore does not
        /// reach this row.
        /// </summary>
        public PropControl(
                            ref Camera bgapiCamera,
                            CameraForm cameraform,
                            Type whichtype,
                            String title,
                            PropPanel basepanel,
                            object param ) {
            // Has to run first. It creates button1 and imageList2, whose sizes and font the rest
            // of the constructor reads, and it sets the 165 by 23 starting size that the width
            // step below builds on.
            InitializeComponent();
            this.control = null;
            this.basePanel = basepanel;

            // The title is shown on the button and is also measured below to size the row.
            this.button1.Text = title;
            this.bgapiCamera = bgapiCamera;
            this.mCameraForm = cameraform;
            this.TypeOfControl = whichtype;
            this.additionparam = param;

            // Button special
            this.x = 0;
            // Centres the toggle square vertically on the button. With the designer height of 23
            // and h of 8, y = 23/2 - 8/2 = 11 - 4 = 7, so the square covers rows 7 to 14 at the
            // left edge.
            this.y = this.button1.Size.Height / 2 - this.h / 2;

            // Set Width
            Graphics gn= this.button1.CreateGraphics();
            // MeasureString returns a SizeF, and ToSize truncates it to whole pixels. The Graphics
            // object comes from the button so the button's font metrics apply, and it is disposed
            // right after measuring.
            Size titleSize = gn.MeasureString(title, this.button1.Font).ToSize();
            gn.Dispose();
            // Widens the button only when the title plus room for two icon widths would not fit in
            // 150. Example with 16-pixel icons: a title measuring 130 needs 32 + 130 = 162 > 150,
            // so the row becomes 15 + 162 + 20 = 197 wide and the button 162. A title measuring
            // 100 needs 132, which fits, so the button keeps 150 and the row grows from 165 to
            // 185.
            if (this.button1.Size.Width < this.imageList2.ImageSize.Width * 2 + titleSize.Width ) {
                this.Size = new Size( xpadding + this.imageList2.ImageSize.Width * 2 + titleSize.Width + xscrollbarwidth, this.Size.Height);
                this.button1.Size = new Size(this.imageList2.ImageSize.Width * 2 + titleSize.Width, this.button1.Size.Height);
            } else {
                this.Size = new Size(this.Size.Width + xscrollbarwidth, this.Size.Height);
            }

            // Both values are taken after the width step. baseWidth is rebuilt from the button
            // width; with the designer's 165 = 15 + 150 it equals the row width in both branches,
            // for example 185 or 197 in the cases above.
            this.baseHeight = this.Size.Height;
            this.baseWidth = xpadding + this.button1.Size.Width + xscrollbarwidth;
        }
        #endregion

        /// <summary>
        /// Releases the designer container holding the image list. base.Dispose then handles the
        /// child controls, including an editor still present in Controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Eventhandler
        /// <summary>
        /// Toggles the editor: it expands when control is null and collapses otherwise. Both
        /// branches fall through to the parent relayout and repaint at the end, including the case
        /// where creation failed.
        /// </summary>
        private void button1_Click(Object sender, EventArgs e) {
            if ( this.control == null ) {
                // Leaves control null when the Type matches no branch or when the editor's
                // constructor throws, since CreatePropStateControl swallows exceptions.
                this.CreatePropStateControl();

                // Create Failed?
                if ( this.control != null ) {
                    // Places the editor under the button, indented by xpadding; with a 23-pixel
                    // button it starts at (15, 27).
                    this.control.Location = new Point(xpadding, this.button1.Size.Height + ypadding);
                    // The width never shrinks below the current row width, and the height adds the
                    // editor plus ypadding above and below. Example: a 185 by 23 row with a 300 by
                    // 200 editor becomes max(315, 185) = 315 wide and 23 + 200 + 8 = 231 high.
                    this.Size = new Size( Math.Max(this.control.Size.Width + xpadding, this.Size.Width), 
                                          this.Size.Height + this.control.Size.Height + 2*ypadding);
                    this.control.Visible = true;
                } else {
                    // Creation failed, so the row keeps its collapsed size and control stays null;
                    // the next click tries again.
                    MessageBox.Show("Control not created!", "Error BGAPI Viewer", 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            } else {
                // Collapsing restores the size recorded in the constructor rather than subtracting
                // the editor's size, so any extra width the editor added is dropped as well.
                this.Size = new Size(this.baseWidth, this.baseHeight);
                this.control.Dispose();
                // Reset so that the next click builds a fresh editor that reads the camera anew.
                this.control = null;
            }

            // Resize Panel and Refresh Panel Area
            ((PropPanel)this.Parent).ResizePanel(this.basePanel.AutoScrollPosition);
            // Refresh repaints this row and its children synchronously, which reruns button1_Paint
            // and so queries the camera state again.
            this.Refresh();
        }

        /// <summary>
        /// Only forwards to the base implementation, which raises the Paint event for attached
        /// handlers.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe) {
            base.OnPaint(pe);
        }

        private void PropControl_Paint(object sender, PaintEventArgs e) {
        }

        /// <summary>
        /// Lets a press on the square at (x, y, w, h) toggle the editor exactly as a button click
        /// does. The square lies in the padding left of the button, which starts at x = 15. e.X and
        /// e.Y are relative to this control, matching the rectangle's coordinates; presses on the
        /// button itself are delivered to the button rather than here.
        /// </summary>
        private void PropControl_MouseDown(object sender, MouseEventArgs e) {
            Rectangle r = new Rectangle(this.x, this.y, this.w, this.h);
            if (r.Contains(e.X, e.Y))
                this.button1_Click(this, EventArgs.Empty);
        }
        #endregion

        #region Zeichnen
        /// <summary>
        /// On every paint of the button, getPropState queries the camera through one or more calls.
        /// The numeric value of the returned BPropState becomes the image index, so the order of
        /// the BPropState values has to match the order of the imageList2 images for the intended
        /// icon to appear.
        /// </summary>
        private void button1_Paint(object sender, PaintEventArgs e) {
            button1.ImageIndex = (int)getPropState();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resize the control if PropStatecontrol are visible
        /// </summary>
        /// <param name="autoscrollposition"></param>
        public void ResizeControl(Point autoscrollposition) {
            // Precondition: the editor exists, because its Visible property is read first. When
            // the editor is visible, the width is taken from the editor alone and the height is
            // the collapsed height plus the editor plus 8; for example, baseHeight 23 with a
            // 200-pixel editor gives 231. The panel relayout is requested whether or not the size
            // changed.
            if (this.control.Visible) {
                this.Size = new Size(this.control.Size.Width + xpadding, this.baseHeight + this.control.Size.Height + 2 * ypadding);
            }
            ((PropPanel)this.Parent).ResizePanel(autoscrollposition);
        }

        /// <summary>
        /// Gebe den Status dieses Controls zurueck:
        /// ENABLE     = Feature ist enabled, und einstellbar
        ///            = Aenderungen am Feature wirken sich auf die Kamera aus
        /// DISABLE    = Feature ist disabled, aber einstellbar
        ///            = Aenderungen am Feature wirken sich auf die Kamera aus
        /// LOCKED     = Feature ist durch eine Abhaengigkeit, 
        ///              z.B. durch AutoGain an oder Trigger On gelockt
        ///            = Aenderungen am Feature haben keine Auswirkung auf die Kamera
        /// NO_SW_FEAT = Feature ist noch nicht implementiert
        ///            = Das PropertyControl ist noch nicht vor
        /// NO_HW_FEAT = Feature ist nicht vorhanden
        /// </summary>
        /// <returns></returns>
        public BPropState getPropState() {
            #region All Function needed in this Tool
            // A single state that each branch fills through ref or assembles from several partial
            // states. Branches that combine sub-features overwrite its four flags, and the cascade
            // at the end reads only bIsImpl, bIsAvail, bIsLock and bIsEnabled.
            BGAPI_FeatureState state = new BGAPI_FeatureState();
            // Every branch follows the same pattern. A getter that does not return SUCCESS ends
            // the method with ERROR before any flag is read, and the value objects the getters
            // fill are discarded, keeping only the state. A Type that matches no branch also
            // yields ERROR.
            if (TypeOfControl == typeof(Extended_API_controls.AsyncResetControl)) {                   /***** AsyncResetControl *****/
                if (bgapiCamera.getAsyncReset(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.AutoGainControl)) {              /***** AutoGainControl *****/
                BGAPIX_TypeListINT autoGain = new BGAPIX_TypeListINT();
                if (bgapiCamera.getGainAutoMode(ref state, ref autoGain) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.BrightnessCorrectionControl)) { /***** BrightnessCorrectionControl *****/
                if (bgapiCamera.getBrightnessCorrection(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.CameraInformation)) {            /***** CameraInformation *****/
                BGAPIX_CameraInfo info = new BGAPIX_CameraInfo();
                if (bgapiCamera.getDeviceInformation(ref state, ref info) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.CoolerControl)) {                /***** CoolerControl *****/
                if (bgapiCamera.getCooler(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.CounterControl)) {               /***** CounterControl *****/
                BGAPIX_TypeArrayINT cntSel = new BGAPIX_TypeArrayINT();
                if (bgapiCamera.getCounters(ref state, ref cntSel) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.DefectPixel)) {                  /***** DefectPixel *****/
                if (bgapiCamera.getDefectPixelCorrection(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                // The lock flag is cleared after the query, so this row cannot come out LOCKED and
                // goes straight from the availability test to the enabled test.
                state.bIsLock = false;
            } else if (TypeOfControl == typeof(Extended_API_controls.DeviceClockControl)) {           /***** DeviceClockControl *****/
                BGAPIX_TypeArrayINT value = new BGAPIX_TypeArrayINT();
                // When getDeviceClock reports the feature as not implemented, the same state is
                // refilled from GEV_CLOCK_FREQ. If that is not implemented either, it is refilled
                // from SYS_CLOCK_FREQ, and whichever query ran last decides all four flags.
                if (bgapiCamera.getDeviceClock(ref state, ref value) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                
                // Device Clock Freq.
                if (!state.bIsImpl) {
                    // 1 | GEV_CLOCK_FREQ used
                    BGAPI.Feature f = new Feature();
                    // The fallback lookup itself has to succeed: a failing getFeature here ends
                    // the method with ERROR even though getDeviceClock succeeded.
                    if (bgapiCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATURE_GEV_CLOCK_FREQ, ref f) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                    f.getState(ref state);
                    
                    if (!state.bIsImpl) {
                        // 2 | SYS_CLOCK_FREQ used
                        if (bgapiCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATURE_SYS_CLOCK_FREQ, ref f) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                        f.getState(ref state);
                    }
                }
            } else if (TypeOfControl == typeof(Extended_API_controls.ExposureControl)) {              /***** ExposureControl *****/
                // Exposure value (state2) and exposure mode (state) are merged. The row counts as
                // implemented, available or enabled if either part is, and as locked only when
                // both are. Example: value locked and mode unlocked gives bIsLock = true && false
                // = false, so the row is not LOCKED.
                BGAPI_FeatureState state2 = new BGAPI_FeatureState();

                BGAPIX_TypeRangeINT ex = new BGAPIX_TypeRangeINT();
                BGAPIX_TypeListINT eSel = new BGAPIX_TypeListINT();

                if (bgapiCamera.getExposure(ref state2, ref ex) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getExposureMode(ref state, ref eSel) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsImpl = state2.bIsImpl || state.bIsImpl;
                state.bIsAvail = state2.bIsAvail || state.bIsAvail;
                state.bIsLock = state2.bIsLock && state.bIsLock;
                state.bIsEnabled = state2.bIsEnabled || state.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.FlashControl)) {                /***** FlashControl *****/
                if (bgapiCamera.getFlash(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.FrameCounterControl)) {         /***** FrameCounterControl *****/
                BGAPIX_TypeRangeINT softwareCounter = new BGAPIX_TypeRangeINT();
                BGAPIX_TypeRangeINT hardwareCounter = new BGAPIX_TypeRangeINT();
                if (bgapiCamera.getFrameCounter(ref state, ref softwareCounter, ref hardwareCounter) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.FramesPerSecondControl)) {       /***** FramesPerSecondControl *****/
                BGAPIX_TypeListFLOAT framesPerSeconds = new BGAPIX_TypeListFLOAT();
                BGAPIX_TypeRangeFLOAT framesPerSecondsContinuous = new BGAPIX_TypeRangeFLOAT();

                BGAPI_FeatureState state2 = new BGAPI_FeatureState();
                BGAPI_FeatureState state3 = new BGAPI_FeatureState();

                // Frame rates are queried for the current entry of MyCamera's
                // CurrentImageFormatList. This branch therefore depends on that list, which the
                // ImageFormatControl branch passes by ref to getImageFormat.
                if (bgapiCamera.getFramesPerSeconds(((MyCamera)bgapiCamera).CurrentImageFormatList.current, ref state2, ref framesPerSeconds) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getFramesPerSecondsContinuous(ref state3, ref framesPerSecondsContinuous) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                // The two frame-rate sources count as implemented or available if either one is.
                state.bIsImpl = state2.bIsImpl || state3.bIsImpl;
                state.bIsAvail = state2.bIsAvail || state3.bIsAvail;

                // A part that is not both implemented and available is forced to locked so it
                // cannot cancel the other part's lock in the AND below. Example: list part locked,
                // continuous part not implemented with bIsLock false. Without this step, true &&
                // false reads as unlocked; with it, true && true gives LOCKED.
                if (!(state2.bIsImpl && state2.bIsAvail)) state2.bIsLock = true;
                if (!(state3.bIsImpl && state3.bIsAvail)) state3.bIsLock = true;

                state.bIsLock = state2.bIsLock && state3.bIsLock;
                // Enabled if either frame-rate source is enabled.
                state.bIsEnabled = state2.bIsEnabled || state3.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.GainControl)) {                 /***** GainControl *****/
                BGAPIX_TypeRangeFLOAT val = new BGAPIX_TypeRangeFLOAT();
                BGAPIX_TypeRangeINT numVal = new BGAPIX_TypeRangeINT();

                BGAPI_FeatureState state2 = new BGAPI_FeatureState();

                if (bgapiCamera.getGain(ref state2, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                // getGain (float range, state2) and getDigitalGain (int range, state) are merged
                // with the same rule as exposure: either part counts for implemented, available
                // and enabled, and both must be locked for the row to be locked.
                if (bgapiCamera.getDigitalGain(ref state, ref numVal) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsImpl = state2.bIsImpl || state.bIsImpl;
                state.bIsAvail = state2.bIsAvail || state.bIsAvail;
                state.bIsLock = state2.bIsLock && state.bIsLock;
                state.bIsEnabled = state2.bIsEnabled || state.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.GainAutoBalanceControl)) {       /***** GainAutoBalanceControl *****/
                BGAPIX_TypeListINT val = new BGAPIX_TypeListINT();
                if (bgapiCamera.getGainAutoBalance(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.GammaControl)) {                /***** GammaControl *****/
                BGAPIX_TypeRangeFLOAT R_Value = new BGAPIX_TypeRangeFLOAT();
                if (bgapiCamera.getGamma(ref state, ref R_Value) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.HDRControl)) {                  /***** HDRControl *****/
                BGAPIX_TypeRangeINT NumberOfImageMax = new BGAPIX_TypeRangeINT();
                BGAPIX_TypeListINT val = new BGAPIX_TypeListINT();

                BGAPI_FeatureState state2 = new BGAPI_FeatureState();
                BGAPI_FeatureState state3 = new BGAPI_FeatureState();

                if (bgapiCamera.getHDRProcessingUnit(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getHDREnable(ref state2) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getHDRNumberOfImages(ref state3, ref NumberOfImageMax) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                // && binds tighter than ||, so this reads (state && state2) || state3. The row is
                // implemented when both processing unit and enable are, or when the image-count
                // feature alone is. Example: unit true, enable false, count true gives true.
                state.bIsImpl = state.bIsImpl && state2.bIsImpl || state3.bIsImpl;
                state.bIsAvail = state.bIsAvail || state2.bIsAvail || state3.bIsAvail;
                state.bIsLock = state.bIsLock && state2.bIsLock && state3.bIsLock;
                state.bIsEnabled = state.bIsEnabled || state2.bIsEnabled || state3.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.HeartBeatControl)) {            /***** HeartBeatControl *****/
                BGAPI_FeatureState state1 = new BGAPI_FeatureState();
                BGAPI_FeatureState state2 = new BGAPI_FeatureState();
                BGAPIX_TypeRangeINT heartBeatTimeout = new BGAPIX_TypeRangeINT();
                if (bgapiCamera.getGVSHeartBeatEnable(ref state1) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getGVSHeartBeatTimeout(ref state2, ref heartBeatTimeout) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsImpl = state1.bIsImpl || state2.bIsImpl;
                state.bIsAvail = state1.bIsAvail || state2.bIsAvail;
                state.bIsLock = state1.bIsLock && state2.bIsLock;
                // Enabled follows the enable feature while it is available and falls back to the
                // timeout feature's flag only when it is not. For example, an enable feature that
                // is available but off gives false even if the timeout feature is enabled.
                state.bIsEnabled = (state1.bIsAvail && state1.bIsEnabled) || (!state1.bIsAvail && state2.bIsEnabled);
            } else if (TypeOfControl == typeof(Extended_API_controls.ImageFormatControl)) {          /***** ImageFormatControl *****/
                BGAPI_FeatureState state1 = new BGAPI_FeatureState();
                BGAPI_FeatureState state2 = new BGAPI_FeatureState();
                
                Feature imageFormatFeature = new Feature();

                if (bgapiCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATURE_IMAGE_FORMAT_CONTROL, ref imageFormatFeature) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                // state1 describes the image-format feature itself, fetched by id, while state2
                // comes from getImageFormat below.
                imageFormatFeature.getState(ref state1);
                
                // The format list is passed by ref straight into MyCamera's CurrentImageFormatList
                // field. This query therefore writes the list whose current and length members the
                // FramesPerSecond and PixelFormat branches read.
                if (bgapiCamera.getImageFormat(ref state2, ref ((MyCamera)bgapiCamera).CurrentImageFormatList) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                
                state.bIsImpl = state1.bIsImpl || state2.bIsImpl;
                state.bIsAvail = state1.bIsAvail || state2.bIsAvail;
                // Locked in three cases: only state1 is available and it is locked; both are
                // locked; or only state2 is available and it is locked. When both are available
                // but only one is locked, none of the three terms holds, so the row is not locked.
                state.bIsLock = (state1.bIsAvail && state1.bIsLock && !state2.bIsAvail) || (state1.bIsLock && state2.bIsLock) || (!state1.bIsAvail && state2.bIsAvail && state2.bIsLock);
                // An enabled flag counts only from a part that is available.
                state.bIsEnabled = (state1.bIsAvail && state1.bIsEnabled) || (state2.bIsAvail && state2.bIsEnabled);
            } else if (TypeOfControl == typeof(Extended_API_controls.IOControl)) {                   /***** IOControl *****/
                BGAPIX_TypeListINT val = new BGAPIX_TypeListINT();
                BGAPIX_TypeINT lSel = new BGAPIX_TypeINT();
                if (bgapiCamera.getLines(ref state, ref val, ref lSel) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.IPConfiguration)) {             /***** IPConfiguration *****/
                BGAPIX_TypeBOOL enable = new BGAPIX_TypeBOOL();
                BGAPIX_TypeArrayBYTE ip = new BGAPIX_TypeArrayBYTE();
                BGAPIX_TypeArrayBYTE subnet = new BGAPIX_TypeArrayBYTE();
                BGAPIX_TypeArrayBYTE gateway = new BGAPIX_TypeArrayBYTE();
                if (bgapiCamera.getGVSPersistentIP(ref state, ref enable, ref ip, ref subnet, ref gateway) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.LabControl)) {                  /***** LabControl *****/
                BGAPIX_TypeRangeINT offsetL = new BGAPIX_TypeRangeINT();
                BGAPIX_TypeRangeINT offsetA = new BGAPIX_TypeRangeINT();
                BGAPIX_TypeRangeINT offsetB = new BGAPIX_TypeRangeINT();

                BGAPIX_TypeRangeFLOAT gainL = new BGAPIX_TypeRangeFLOAT();
                BGAPIX_TypeRangeFLOAT gainA = new BGAPIX_TypeRangeFLOAT();
                BGAPIX_TypeRangeFLOAT gainB = new BGAPIX_TypeRangeFLOAT();

                BGAPI_FeatureState stateOffsetL = new BGAPI_FeatureState();
                BGAPI_FeatureState stateOffsetA = new BGAPI_FeatureState();
                BGAPI_FeatureState stateOffsetB = new BGAPI_FeatureState();

                BGAPI_FeatureState stateGainL = new BGAPI_FeatureState();
                BGAPI_FeatureState stateGainA = new BGAPI_FeatureState();
                BGAPI_FeatureState stateGainB = new BGAPI_FeatureState();

                // Six queries cover an offset and a gain for each of L, a and b; any failure gives
                // ERROR. The merge below treats the row as locked only when all six are locked,
                // and as implemented, available or enabled when any one is.
                if (bgapiCamera.getOffsetL(ref stateOffsetL, ref offsetL) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getOffseta(ref stateOffsetA, ref offsetA) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getOffsetb(ref stateOffsetB, ref offsetB) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                if (bgapiCamera.getGainL(ref stateGainL, ref gainL) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getGaina(ref stateGainA, ref gainA) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getGainb(ref stateGainB, ref gainB) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsImpl = stateOffsetL.bIsImpl || stateOffsetA.bIsImpl || stateOffsetB.bIsImpl || stateGainL.bIsImpl || stateGainA.bIsImpl || stateGainB.bIsImpl;
                state.bIsAvail = stateOffsetL.bIsAvail || stateOffsetA.bIsAvail || stateOffsetB.bIsAvail || stateGainL.bIsAvail || stateGainA.bIsAvail || stateGainB.bIsAvail;
                state.bIsLock = stateOffsetL.bIsLock && stateOffsetA.bIsLock && stateOffsetB.bIsLock && stateGainL.bIsLock && stateGainA.bIsLock && stateGainB.bIsLock;
                state.bIsEnabled = stateOffsetL.bIsEnabled || stateOffsetA.bIsEnabled || stateOffsetB.bIsEnabled || stateGainL.bIsEnabled || stateGainA.bIsEnabled || stateGainB.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.LookUpTableControl)) {           /***** LookUpTableControl *****/
                BGAPIX_TypeListINT Value = new BGAPIX_TypeListINT();
                if (bgapiCamera.getLookUpTable(ref state, ref Value) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.LookUpTableGammaControl)) {     /***** LookUpTableGammaControl *****/
                BGAPIX_TypeLargeArrayINT red = new BGAPIX_TypeLargeArrayINT();
                BGAPIX_TypeLargeArrayINT green = new BGAPIX_TypeLargeArrayINT();
                BGAPIX_TypeLargeArrayINT blue = new BGAPIX_TypeLargeArrayINT();
                if (bgapiCamera.getLookupTableGamma(ref state, ref red, ref green, ref blue) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.MessageControl)) {              /***** MessageControl *****/
                BGAPIX_TypeListINT val = new BGAPIX_TypeListINT();
                if (bgapiCamera.getMessage(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.MulticastControl)) {            /***** MulticastControl *****/
                BGAPI_FeatureState state2 = new BGAPI_FeatureState();
                BGAPIX_TypeArrayBYTE data = new BGAPIX_TypeArrayBYTE();
                BGAPIX_TypeArrayBYTE data2 = new BGAPIX_TypeArrayBYTE();

                // state holds the multicast part and state2 the multicast message part. They are
                // merged so that either part counts for implemented, available and enabled, while
                // lock needs both.
                if (bgapiCamera.getMulticast(ref state, ref data) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getMulticastMessage(ref state2, ref data2) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsImpl = state.bIsImpl || state2.bIsImpl;
                state.bIsAvail = state.bIsAvail || state2.bIsAvail;
                state.bIsLock = state.bIsLock && state2.bIsLock;
                state.bIsEnabled = state.bIsEnabled || state2.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.OffsetControl)) {               /***** OffsetControl *****/
                BGAPIX_TypeRangeINT R_Value = new BGAPIX_TypeRangeINT();
                if (bgapiCamera.getOffset(ref state, ref R_Value) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.PacketDelayControl)) {          /***** PacketDelayControl *****/
                BGAPIX_TypeINT val = new BGAPIX_TypeINT();
                if (bgapiCamera.getGVSPacketDelay(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.PacketSizeControl)) {           /***** PacketSizeControl *****/
                BGAPIX_TypeRangeINT val = new BGAPIX_TypeRangeINT();
                if (bgapiCamera.getPacketSize(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.PartialScanControl)) {          /***** PartialScanControl *****/
                BGAPIX_TypeROI R_Value = new BGAPIX_TypeROI();
                if (bgapiCamera.getPartialScan(ref state, ref R_Value) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.PixelFormatControl)) {          /***** PixelFormatControl *****/
                // With an empty format list (length 0 or less), ERROR is returned before current
                // is used to query the pixel formats.
                if (((MyCamera)bgapiCamera).CurrentImageFormatList.length <= 0) return BPropState.ERROR;
                BGAPIX_TypeListINT pixFormats = new BGAPIX_TypeListINT();
                if (bgapiCamera.getPixelFormat(((MyCamera)bgapiCamera).CurrentImageFormatList.current, ref state, ref pixFormats) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.PWMControl)) {                  /***** PWMControl *****/
                BGAPIX_TypeArrayINT freq = new BGAPIX_TypeArrayINT();
                if (bgapiCamera.getPWM(ref state, ref freq) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.SensorDigitizationTapsControl)) { /***** SensorDigitizationTapsControl *****/
                BGAPIX_TypeListINT sensDigiTapsW = new BGAPIX_TypeListINT();
                if (bgapiCamera.getSensorDigitizationTaps(ref state, ref sensDigiTapsW) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.FactorySettingsControl)) {      /***** FactorySettingsControl *****/
                if (bgapiCamera.getFactorySettings(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.ScalingControl)) {              /***** ScalingControl *****/
                BGAPI_FeatureState stateScalingFactorX = new BGAPI_FeatureState();
                BGAPI_FeatureState stateScalingFactorY = new BGAPI_FeatureState();
                
                BGAPIX_TypeRangeFLOAT valX = new BGAPIX_TypeRangeFLOAT();
                BGAPIX_TypeRangeFLOAT valY = new BGAPIX_TypeRangeFLOAT();
                
                if (bgapiCamera.getScalingFactorX(ref stateScalingFactorX, ref valX) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getScalingFactorY(ref stateScalingFactorY, ref valY) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                
                state.bIsImpl = stateScalingFactorX.bIsImpl || stateScalingFactorY.bIsImpl;
                state.bIsAvail = stateScalingFactorX.bIsAvail || stateScalingFactorY.bIsAvail;
                state.bIsLock = stateScalingFactorX.bIsLock && stateScalingFactorY.bIsLock;
                state.bIsEnabled = stateScalingFactorX.bIsEnabled || stateScalingFactorY.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.ReadoutControl)) {          /***** ReadoutModeControl *****/
                BGAPIX_TypeListINT mode = new BGAPIX_TypeListINT();
                if (bgapiCamera.getReadout(ref state, ref mode) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.StartControl)) {                /***** StartControl *****/
                Feature f = new Feature();
                Feature f2 = new Feature();
                BGAPI_FeatureState state2 = new BGAPI_FeatureState();
                // Acquisition start and stop are merged the opposite way from the other branches:
                // available, enabled and implemented only if both are, and locked if either is.
                // Here a failing getState also yields ERROR.
                if (bgapiCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATURE_ACQUISITION_START, ref f) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (f.getState(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATURE_ACQUISITION_STOP, ref f2) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (f2.getState(ref state2) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsAvail = (state2.bIsAvail && state.bIsAvail);
                state.bIsEnabled = (state2.bIsEnabled && state.bIsEnabled);
                state.bIsImpl = (state2.bIsImpl && state.bIsImpl);
                // Example: start enabled and stop disabled gives bIsEnabled false, so an
                // implemented, available, unlocked row shows DISABLED; start locked alone is
                // enough for LOCKED.
                state.bIsLock = (state2.bIsLock || state.bIsLock);
            } else if (TypeOfControl == typeof(Extended_API_controls.SystemCommandControl)) {       /***** SystemCommandControl *****/
                BGAPIX_TypeRangeINT actionDevKey = new BGAPIX_TypeRangeINT();
                if (bgapiCamera.getActionCommands(ref state, ref actionDevKey) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.TemperatureControl)) {          /***** TemperatureControl *****/
                BGAPIX_TypeArrayINT temp = new BGAPIX_TypeArrayINT();
                if (bgapiCamera.getTemperatureSensors(ref state, ref temp) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.TestPatternControl)) {          /***** TestPatternControl *****/
                BGAPIX_TypeListINT val = new BGAPIX_TypeListINT();
                if (bgapiCamera.getTestPattern(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.TimerControl)) {                /***** TimerControl *****/
                BGAPIX_TypeArrayINT value = new BGAPIX_TypeArrayINT();
                if (bgapiCamera.getTimers(ref state, ref value) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.TimestampControl)) {            /***** TimestampControl *****/
                BGAPIX_TypeINT tsHigh = new BGAPIX_TypeINT(), tsLow = new BGAPIX_TypeINT(), frequencyHigh = new BGAPIX_TypeINT();
                BGAPIX_TypeINT frequencyLow = new BGAPIX_TypeINT();
                if (bgapiCamera.getTimeStamp(ref state, ref tsHigh, ref tsLow, ref frequencyHigh, ref frequencyLow) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.TransmissionControl)) {         /***** TransmissionControl *****/
                BGAPIX_TypeRangeINT val = new BGAPIX_TypeRangeINT();
                if (bgapiCamera.getTransmissionDelay(ref state, ref val) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.TriggerControl)) {             /***** TriggerControl *****/
                BGAPI_FeatureState triggerSourceState = new BGAPI_FeatureState();
                BGAPI_FeatureState triggerState = new BGAPI_FeatureState();

                BGAPIX_TypeListINT triggerSourceSelV = new BGAPIX_TypeListINT();

                // Trigger state and trigger source are merged: implemented if either is, available
                // and locked only if both are, and enabled taken from the trigger state alone.
                if (bgapiCamera.getTrigger(ref triggerState) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getTriggerSource(ref triggerSourceState, ref triggerSourceSelV) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                state.bIsImpl = triggerSourceState.bIsImpl || triggerState.bIsImpl;
                state.bIsAvail = triggerSourceState.bIsAvail && triggerState.bIsAvail;
                state.bIsLock = triggerSourceState.bIsLock && triggerState.bIsLock;
                state.bIsEnabled = triggerState.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.UserSetControl)) {              /***** UserSetControl *****/
                BGAPIX_TypeArrayINT userSets = new BGAPIX_TypeArrayINT();
                BGAPIX_TypeListINT userSetDefaultSel = new BGAPIX_TypeListINT();

                BGAPI_FeatureState state2 = new BGAPI_FeatureState();

                if (bgapiCamera.getUserSet(ref state, ref userSets) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                if (bgapiCamera.getUserSetDefault(ref state2, ref userSetDefaultSel) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;

                // User sets and their default selection are merged: implemented and enabled only
                // if both are, available if either is, and locked only if both are.
                state.bIsImpl = state.bIsImpl && state2.bIsImpl;
                state.bIsAvail = state.bIsAvail || state2.bIsAvail;
                state.bIsLock = state.bIsLock && state2.bIsLock;
                state.bIsEnabled = state.bIsEnabled && state2.bIsEnabled;
            } else if (TypeOfControl == typeof(Extended_API_controls.WhiteBalanceControl)) {         /***** WhiteBalanceControl *****/
                BGAPIX_TypeRangeFLOAT balanceWhiteRatio_red = new BGAPIX_TypeRangeFLOAT();
                BGAPIX_TypeRangeFLOAT balanceWhiteRatio_green = new BGAPIX_TypeRangeFLOAT();
                BGAPIX_TypeRangeFLOAT balanceWhiteRatio_blue = new BGAPIX_TypeRangeFLOAT();

                BGAPIX_TypeROI regionOfInterest = new BGAPIX_TypeROI();

                if (bgapiCamera.getWhiteBalance(ref state, ref balanceWhiteRatio_red, ref balanceWhiteRatio_green, ref balanceWhiteRatio_blue, ref regionOfInterest) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.FlipControl)) {                 /***** FlipControl *****/
                BGAPIX_TypeListINT flipType = new BGAPIX_TypeListINT();

                if (bgapiCamera.getFlipType(ref state, ref flipType) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else if (TypeOfControl == typeof(Extended_API_controls.InterfaceTapsControl)) {        /***** InterfaceTapsControl *****/
                // interfaceTapsFeature starts as null. getFeature has to assign it through ref before getState
                // is called on it.
                Feature interfaceTapsFeature = null;

                if (bgapiCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATURE_INTERFACETAPSCURRENT, ref interfaceTapsFeature) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
                // Reached only after getFeature succeeded; this single feature's state decides the
                // row.
                if (interfaceTapsFeature.getState(ref state) != (int)BGAPI_RetCode.SUCCESS) return BPropState.ERROR;
            } else return BPropState.ERROR;
            #endregion
            
            // The flags are tested in a fixed order (implementation, then availability, then lock,
            // then enabled), and the first failing test decides. Example: implemented and
            // available but locked returns LOCKED whatever bIsEnabled says, while not implemented
            // returns NOTSUPPORTED without looking at the rest.
            if (state.bIsImpl)                   // Implementiert
                if (state.bIsAvail)              // Existiert
                    if (!state.bIsLock)          // Lock ?
                        if (state.bIsEnabled)    // Enabled
                             return BPropState.ENABLED;
                        else return BPropState.DISABLED;
                    else return BPropState.LOCKED;
                else return BPropState.NOTIMPLEMENTED;
            else return BPropState.NOTSUPPORTED;
        }
        #endregion
        #region Create PropStateControl
        /// <summary>
        /// Builds the editor that matches TypeOfControl, passing the camera and, for some types,
        /// the camera form, then adds it to this row's Controls. The previous cursor is restored on
        /// each of the three exits: unknown type, success and exception.
        /// </summary>
        private void CreatePropStateControl() {
            // Create Cursor
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Any exception from an editor's constructor is caught and dropped, so button1_Click
            // finds control still null and reports the failure.
            try {
                #region big if case
                if (this.TypeOfControl == typeof(Extended_API_controls.AsyncResetControl)) {                   // AsyncResetControl
                    // The types here match those in getPropState. A type added to only one chain
                    // either cannot expand or always shows ERROR.
                    this.control = new Extended_API_controls.AsyncResetControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.AutoGainControl)) {              // AutoGainControl
                    this.control = new Extended_API_controls.AutoGainControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.BrightnessCorrectionControl)) { // BrightnessCorrectionControl
                    this.control = new Extended_API_controls.BrightnessCorrectionControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.CameraInformation)) {            // CameraInformation
                    this.control = new Extended_API_controls.CameraInformation(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.CoolerControl)) {                // CoolerControl
                    this.control = new Extended_API_controls.CoolerControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.CounterControl)) {               // CounterControl
                    this.control = new Extended_API_controls.CounterControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.DefectPixel)) {                  // DefectPixel
                    this.control = new Extended_API_controls.DefectPixel(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.DeviceClockControl)) {           // DeviceClockControl
                    this.control = new Extended_API_controls.DeviceClockControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.ExposureControl)) {              // ExposureControl
                    this.control = new Extended_API_controls.ExposureControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.FlashControl)) {                // FlashControl
                    this.control = new Extended_API_controls.FlashControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.FrameCounterControl)) {         // FrameCounterControl
                    this.control = new Extended_API_controls.FrameCounterControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.FramesPerSecondControl)) {       // FramesPerSecondControl
                    this.control = new Extended_API_controls.FramesPerSecondControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.GainControl)) {                 // GainControl
                    this.control = new Extended_API_controls.GainControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.GainAutoBalanceControl)) {       // GainAutoBalanceControl
                    this.control = new Extended_API_controls.GainAutoBalanceControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.GammaControl)) {                // GammaControl
                    this.control = new Extended_API_controls.GammaControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.HDRControl)) {                  // HDRControl
                    this.control = new Extended_API_controls.HDRControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.HeartBeatControl)) {            // HeartBeatControl
                    this.control = new Extended_API_controls.HeartBeatControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.ImageFormatControl)) {          // ImageFormatControl
                    this.control = new Extended_API_controls.ImageFormatControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.IOControl)) {                   // IOControl
                    this.control = new Extended_API_controls.IOControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.IPConfiguration)) {             // IPConfiguration
                    this.control = new Extended_API_controls.IPConfiguration(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.LabControl)) {                  // LabControl
                    this.control = new Extended_API_controls.LabControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.LookUpTableControl)) {           // LookUpTableControl
                    this.control = new Extended_API_controls.LookUpTableControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.LookUpTableGammaControl)) {     // LookUpTableGammaControl
                    this.control = new Extended_API_controls.LookUpTableGammaControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.MessageControl)) {              // MessageControl
                    this.control = new Extended_API_controls.MessageControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.MulticastControl)) {            // MulticastControl
                    this.control = new Extended_API_controls.MulticastControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.OffsetControl)) {               // OffsetControl
                    this.control = new Extended_API_controls.OffsetControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.PacketDelayControl)) {          // PacketDelayControl
                    this.control = new Extended_API_controls.PacketDelayControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.PacketSizeControl)) {           // PacketSizeControl
                    this.control = new Extended_API_controls.PacketSizeControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.PartialScanControl)) {          // PartialScanControl
                    this.control = new Extended_API_controls.PartialScanControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.PixelFormatControl)) {          // PixelFormatControl
                    this.control = new Extended_API_controls.PixelFormatControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.PWMControl)) {                  // PWMControl
                    this.control = new Extended_API_controls.PWMControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.SensorDigitizationTapsControl)) { // SensorDigitizationTapsControl
                    this.control = new Extended_API_controls.SensorDigitizationTapsControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.FactorySettingsControl)) {      // FactorySettingsControl
                    this.control = new Extended_API_controls.FactorySettingsControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.ScalingControl)) {              // ScalingControl
                    this.control = new Extended_API_controls.ScalingControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.ReadoutControl)) {          // ReadoutModeControl
                    this.control = new Extended_API_controls.ReadoutControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.StartControl)) {                // StartControl
                    this.control = new Extended_API_controls.StartControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.SystemCommandControl)) {        // SystemCommandControl
                    this.control = new Extended_API_controls.SystemCommandControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.TemperatureControl)) {          // TemperatureControl
                    this.control = new Extended_API_controls.TemperatureControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.TestPatternControl)) {          // TestPatternControl
                    this.control = new Extended_API_controls.TestPatternControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.TimerControl)) {                // TimerControl
                    this.control = new Extended_API_controls.TimerControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.TimestampControl)) {            // TimestampControl
                    this.control = new Extended_API_controls.TimestampControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.TransmissionControl)) {         // TransmissionControl
                    this.control = new Extended_API_controls.TransmissionControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.TriggerControl)) {              // TriggerControl
                    this.control = new Extended_API_controls.TriggerControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.UserSetControl)) {              // UserSetControl
                    this.control = new Extended_API_controls.UserSetControl(this.bgapiCamera, this.mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.WhiteBalanceControl)) {         // WhiteBalanceControl
                    this.control = new Extended_API_controls.WhiteBalanceControl(this.bgapiCamera);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.FlipControl)) {                 // FlipControl
                    this.control = new Extended_API_controls.FlipControl(this.bgapiCamera, mCameraForm);
                } else if (this.TypeOfControl == typeof(Extended_API_controls.InterfaceTapsControl)) {        // InterfaceTapsControl
                    this.control = new Extended_API_controls.InterfaceTapsControl(this.bgapiCamera, mCameraForm);
                }
                #endregion
                else {
                    // No matching type: nothing is added and control stays null.
                    Cursor.Current = currentCursor;
                    return;
                }

                // Adding the editor makes it a child positioned in this row's coordinates.
                // button1_Click then sets its location, grows the row and sets Visible.
                this.Controls.Add(this.control);
                Cursor.Current = currentCursor;
            } catch(Exception) {
                Cursor.Current = currentCursor;
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Designer setup: a 150 by 23 popup-style button at (xpadding, 0) on a 165 by 23 control,
        /// so the collapsed width starts as xpadding plus the button width. Click and Paint are
        /// wired on the button, and Paint and MouseDown on the control. The icons are loaded from
        /// the resources, with a key name set for each of the eight indices.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropControl));
            this.button1 = new System.Windows.Forms.Button();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(216)))), ((int)(((byte)(236)))));
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button1.ImageList = this.imageList2;
            this.button1.Location = new System.Drawing.Point(PropControl.xpadding, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(150, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.Paint += new System.Windows.Forms.PaintEventHandler(this.button1_Paint);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.White;
            this.imageList2.Images.SetKeyName(0, "enable.png");
            this.imageList2.Images.SetKeyName(1, "disable.png");
            this.imageList2.Images.SetKeyName(2, "locked.png");
            this.imageList2.Images.SetKeyName(3, "no_sw_feature.png");
            this.imageList2.Images.SetKeyName(4, "no_hw_feature.png");
            this.imageList2.Images.SetKeyName(5, "feature.png");
            this.imageList2.Images.SetKeyName(6, "value.png");
            this.imageList2.Images.SetKeyName(7, "error.png");
            // 
            // PropControl
            // 
            this.Controls.Add(this.button1);
            this.Name = "PropControl";
            this.Size = new System.Drawing.Size(165, 23);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PropControl_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PropControl_MouseDown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
