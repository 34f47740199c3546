// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: generic feature access. A Feature comes from Camera.getFeature; the Value taken from
// it is live: setInt/setFloat change the value that Camera.setFeature then writes to the camera.
namespace BGAPI
{
    public class Feature
    {
        internal Camera camera;
        internal string key;
        internal Value value;

        public Feature() { }

        internal Feature(Camera camera, string key)
        {
            this.camera = camera;
            this.key = key;
            value = new Value(this, Value.Kind.Scalar);
        }

        internal Setting Setting { get { return camera != null && camera.Attached ? camera.Device[key] : null; } }

        public int getState(ref BGAPI_FeatureState state)
        {
            Setting s = Setting;
            if (s == null) return (int)BGAPI_RetCode.NOTOPEN;
            Camera.Fill(s, ref state);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int getValue(ref Value featureValue)
        {
            if (Setting == null) return (int)BGAPI_RetCode.NOTOPEN;
            featureValue = value;
            return (int)BGAPI_RetCode.SUCCESS;
        }
    }

    public class Value
    {
        internal enum Kind { Scalar, List, Array }

        readonly Feature feature;
        readonly Kind kind;
        /// <summary>A value set here and not yet written with Camera.setFeature.</summary>
        internal double? pending;

        public Value() { }

        internal Value(Feature feature, Kind kind)
        {
            this.feature = feature;
            this.kind = kind;
        }

        Setting Scalar { get { return feature != null && kind == Kind.Scalar ? feature.Setting : null; } }

        public int getInt(ref int v)
        {
            Setting s = Scalar;
            if (s == null) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            v = (int)(pending ?? s.Value);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int getFloat(ref float v)
        {
            Setting s = Scalar;
            if (s == null) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            v = (float)(pending ?? s.Value);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        /// <summary>The configuration-file feature's text is the camera's XML; another feature's is its value.</summary>
        public int getString(ref string v)
        {
            Setting s = Scalar;
            if (s == null) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            v = feature.key == "ConfigFile" ? feature.camera.ConfigurationXml()
                : (pending ?? s.Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int setInt(int v)
        {
            return Set(v);
        }

        public int setFloat(float v)
        {
            return Set(v);
        }

        int Set(double v)
        {
            if (Scalar == null) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            pending = v;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int getParameterList(ref Value list)
        {
            Setting s = Scalar;
            if (s == null || s.List == null) return (int)BGAPI_RetCode.NOTIMPLEMENTED;
            list = new Value(feature, Kind.List);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int getListValue(ref Value array)
        {
            if (feature == null || kind != Kind.List) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            array = new Value(feature, Kind.Array);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int getArrayInt(int[] array, ref int length)
        {
            double[] list = ListIfItFits(array == null ? 0 : array.Length);
            if (list == null) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            for (int i = 0; i < list.Length; i++) array[i] = (int)list[i];
            length = list.Length;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int getArrayFloat(float[] array, ref int length)
        {
            double[] list = ListIfItFits(array == null ? 0 : array.Length);
            if (list == null) return (int)BGAPI_RetCode.INVALIDPARAMETER;
            for (int i = 0; i < list.Length; i++) array[i] = (float)list[i];
            length = list.Length;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        /// <summary>The feature's list when this is an array value and the caller's array holds it.</summary>
        double[] ListIfItFits(int room)
        {
            Setting s = feature != null && kind == Kind.Array ? feature.Setting : null;
            return s == null || s.List.Length > room ? null : s.List;
        }
    }
}
