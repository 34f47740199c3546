/*
 * Camera wrapper that adds buffer management and start/stop control to BGAPI.Camera. Images
 * created with CreateImages are kept in one collection and handed to the camera with setAllImages.
 * A second collection of back images is handed over under a lock and then emptied. Start and stop
 * run through the acquisition start and stop features: RefreshStartFeature or RefreshStopFeature
 * must fill StartFeature or StopFeature before StartCamera or StopCamera write the value 1 into
 * them. The buffer methods return the BGAPI return code as an int, while the start and stop
 * methods throw instead.
 */
using System;
using System.Drawing;
using System.Drawing.Design;  // UITypeEditor
using System.Windows.Forms;     // MessagBox
using BGAPI;

namespace bgapiViewer
{
    public class MyCamera : BGAPI.Camera
    {
        #region member variables

        private BGAPI.System mSystem;
        /// <summary>
        /// Images queued by callers and passed to the camera by setAllBackImages, which empties it
        /// once all are set; it is also the lock object there.
        /// </summary>
        private ImageCollection backImages = new ImageCollection();
        
        /// <summary>
        /// Images this camera created; BufferCount, getbgapiImage and the create and release
        /// methods all work on this list.
        /// </summary>
        private ImageCollection m_BgapiImageColl = new ImageCollection();

        private Size mImageSize;

        public string mCameraName;
        /// <summary>
        /// Filled by RefreshStartFeature and RefreshStopFeature; until then they hold freshly
        /// constructed objects.
        /// </summary>
        public BGAPI_FeatureState StartState = new BGAPI_FeatureState();
        public BGAPI_FeatureState StopState = new BGAPI_FeatureState();
        public BGAPI.Feature StartFeature = new BGAPI.Feature();
        public BGAPI.Feature StopFeature = new BGAPI.Feature();

        /// <summary>
        /// Changed only at the end of a StartCamera or StopCamera that did not throw; a throwing
        /// call leaves it as it was.
        /// </summary>
        public bool mbIsRunning = false;

        public StatisticType mStatisticType = StatisticType.STATISTICTYPE_CAMERA;

        public string mImageStatus = "Not Supported";

        public BGAPI_DataAccessMode CurrentDataAccessMode = BGAPI_DataAccessMode.BGAPI_DATAACCESSMODE_MASTER;
        public int CurrentImageFormatIndex = 0;
        public BGAPIX_TypeListINT CurrentImageFormatList = new BGAPIX_TypeListINT();

        public enum StatisticType
        {
            STATISTICTYPE_CAMERA = 0,               // show all statistics (based on camera/receiver)
            STATISTICTYPE_IMAGE,                    // only selected images
        }

        #endregion member

        #region Properties

        public ImageCollection BackImagesColl
        {
            get { return backImages;  }
            set { backImages = value; }
        }

        public BGAPI.System bgapiSystem
        {
            get { return mSystem; }
            set { mSystem = value; }
        }

        public int BufferCount
        {
            get { return m_BgapiImageColl.Count; }
        }

        public System.Drawing.Size CurrentImageSize
        {   
            get { return mImageSize; }
            set { mImageSize = value; }
        }


        #endregion Properties

        #region methods

        public MyCamera()
        {
        }

        public int ReleaseAllImages()
        {
            int ret = (int)BGAPI_RetCode.SUCCESS;

            // Every image is released even after a failure; the last failing code is returned, and
            // the list is emptied whatever the outcome.
            for (int i = 0; i < m_BgapiImageColl.Count; i++)
            {
                BGAPI.Image bgimg = m_BgapiImageColl[i];
                int bgret = EntryPoint.releaseImage(ref bgimg);
                if (bgret != (int)BGAPI_RetCode.SUCCESS)
                    ret = bgret;
            }

            m_BgapiImageColl.Clear();

            return ret;
        }

        public int CreateImages(int bufcount)
        {
            int ret = (int)BGAPI_RetCode.SUCCESS;

            // Stops at the first failing createImage: images made before it stay in the collection
            // and the failed one is not added. With bufcount 0 the result is SUCCESS.
            for (int i = 0; i < bufcount; i++)
            {
                BGAPI.Image bgimg = new BGAPI.Image();
                ret = EntryPoint.createImage(ref bgimg);
                if (ret != (int)BGAPI_RetCode.SUCCESS)
                    return ret;

                m_BgapiImageColl.Add(bgimg);
            }
            return ret;
        }

        public int ReleaseImages(int imgcount)
        {
            int ret = (int)BGAPI_RetCode.SUCCESS;

            // release the last 'imgcount' available images
            for (int i = 0; i < imgcount; i++)
            {
                // Each pass takes the current last element. A successful release removes it, so
                // imgcount 2 on five images leaves three; a failed release keeps it at the end, so
                // the next pass tries the same image again.
                BGAPI.Image bgimg = m_BgapiImageColl[m_BgapiImageColl.Count - 1];   // last image in the buffer
                int bgret = EntryPoint.releaseImage(ref bgimg);
                if (bgret != (int)BGAPI_RetCode.SUCCESS)
                    ret = bgret;
                else
                    m_BgapiImageColl.RemoveAt(m_BgapiImageColl.Count - 1);
            }
            return ret;
        }

        public int setAllImages()
        {
            int ret = (int)BGAPI_RetCode.SUCCESS;

            for (int i = 0; i < m_BgapiImageColl.Count; i++)
            {
                BGAPI.Image bgimg = m_BgapiImageColl[i];
                ret = base.setImage(ref bgimg);
                // A return of 2 is let through like SUCCESS and the loop goes on; the value
                // returned is that of the last setImage call, so it can be 2.
                if (ret != (int)BGAPI_RetCode.SUCCESS && ret != 2)
                    return ret;
            }
            return ret;
        }

        public int setAllBackImages()
        {
            int ret = (int)BGAPI_RetCode.SUCCESS;
            lock (backImages)   // synchronized -> important because concurrent pattern processing and image processing may take place simultanously
            {
                // On the first error a message box is shown and the method returns early, leaving
                // every back image in the collection; Clear runs only when all images were set.
                for (int i = 0; i < backImages.Count; i++)
                {
                    BGAPI.Image bgimg = backImages[i];
                    ret = base.setImage(ref bgimg);
                    if (ret != (int)BGAPI_RetCode.SUCCESS)
                    {
                        MessageBox.Show("Camera.setImage returns with error code " + ret.ToString(),
                            "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return ret;
                    }
                }
                backImages.Clear();
            }
            return ret;
        }

        public BGAPI.Image getbgapiImage(int index)
        {
            // Out-of-range indexes give null instead of throwing.
            if (index < 0 || index >= m_BgapiImageColl.Count)
                return null;
            else
                return m_BgapiImageColl[index];
        }

        public bool RefreshStartFeature()
        {
            // Reads the feature and then its state into the public fields; false means a read
            // failed or the state reports the feature as not available.
            if (getFeature(BGAPI_FeatureId.BGAPI_FEATURE_ACQUISITION_START, ref StartFeature) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if (StartFeature.getState(ref StartState) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if (StartState.bIsAvail == false)
                return false;
            return true;
        }

        public bool RefreshStopFeature()
        {
            // Same steps as RefreshStartFeature, for the acquisition stop feature.
            if (getFeature(BGAPI_FeatureId.BGAPI_FEATURE_ACQUISITION_STOP, ref StopFeature) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if (StopFeature.getState(ref StopState) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if (StopState.bIsAvail == false)
                return false;
            return true;

        }

        public void StartCamera()
        {
            int ret = 0;
            BGAPI.Value mv = new BGAPI.Value();

            // Needs StartFeature as filled by RefreshStartFeature. The value is read from the
            // feature, set to 1 and written back with setFeature; each failed step throws with its
            // return code.
            ret = StartFeature.getValue(ref mv);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
                throw new Exception("Start Camera getValue failed with " + ret.ToString());


            ret = mv.setInt(1);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
                throw new Exception("Start Camera setInt failed with " + ret.ToString());


            ret = setFeature(ref StartFeature);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
                throw new Exception("Start Camera setFeature failed with " + ret.ToString());

            // Re-reads the state after the write; its result is ignored and mbIsRunning is set
            // either way.
            RefreshStartFeature();
            mbIsRunning = true;
        }

        public void StopCamera()
        {
            int ret = 0;
            BGAPI.Value mv = new BGAPI.Value();
            // Mirror of StartCamera on StopFeature, which RefreshStopFeature must have filled
            // first.
            ret = StopFeature.getValue(ref mv);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
                throw new Exception("Stop Camera getValue failed with " + ret.ToString());

            ret = mv.setInt(1);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
                throw new Exception("Stop Camera setInt failed with " + ret.ToString());

            ret = setFeature(ref StopFeature);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
                throw new Exception("Stop Camera setFeature failed with " + ret.ToString());

            RefreshStopFeature();
            mbIsRunning = false;
        }

        #endregion methods
    }
}
