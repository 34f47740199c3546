// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: the camera object's core: binding to a simulated camera, reading and writing its
// features, commands, messages, the serial line and the configuration file. The feature calls
// themselves are in CameraFeatures.cs.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BGAPI
{
    public partial class Camera
    {
        const int SUCCESS = (int)BGAPI_RetCode.SUCCESS;

        System system;
        internal SimulatedCamera Device;
        readonly List<TraceObject> traces = new List<TraceObject>();
        readonly List<Image> images = new List<Image>();
        object messageOwner;
        BGAPI_MESSAGE_CALLBACK messageCallback;
        bool opened;

        public Camera() { }

        internal bool Attached { get { return Device != null; } }

        internal void Attach(System owner, SimulatedCamera device)
        {
            system = owner;
            Device = device;
            opened = false;
        }

        /// <summary>Released: acquisition stops and the object no longer reaches the camera.</summary>
        internal void Detach()
        {
            Start(false);
            if (Device.OpenedBy == this) Device.OpenedBy = null;
            Device = null;
            messageCallback = null;
            images.Clear();
        }

        /// <summary>Traces the call and returns its result. level: 1 for calls that change the camera, 2 for reads.</summary>
        int Done(int result, int level, string call)
        {
            TraceObject.Emit(system == null ? null : system.traces, traces,
                "Camera " + (Device == null ? "(released)" : Device.Model + "(" + Device.Serial + ")"), call, result, level);
            return result;
        }

        internal static void Fill(Setting s, ref BGAPI_FeatureState state)
        {
            state.bIsImpl = s.Impl;
            state.bIsAvail = s.Avail;
            state.bIsLock = s.Lock;
            state.bIsEnabled = s.Enabled;
        }

        static int[] Ints(double[] list)
        {
            int[] a = new int[list.Length];
            for (int i = 0; i < a.Length; i++) a[i] = (int)list[i];
            return a;
        }

        static int IndexOf(Setting s, double value)
        {
            for (int i = 0; i < s.List.Length; i++)
                if (Near(s.List[i], value)) return i;
            return -1;
        }

        /// <summary>A value handed over as float matches a listed fraction that float can't hold exactly.</summary>
        static bool Near(double listed, double value)
        {
            return listed == value || (listed != global::System.Math.Floor(listed)
                && global::System.Math.Abs(listed - value) <= 1e-6 * global::System.Math.Abs(listed));
        }

        static void Fill(Setting s, ref BGAPIX_TypeRangeINT range)
        {
            range.current = (int)s.Value;
            range.minimum = (int)s.Min;
            range.maximum = (int)s.Max;
            range.prev = (int)global::System.Math.Max(s.Min, s.Value - 1);
            range.next = (int)global::System.Math.Min(s.Max, s.Value + 1);
        }

        static void Fill(Setting s, ref BGAPIX_TypeRangeFLOAT range)
        {
            range.current = (float)s.Value;
            range.minimum = (float)s.Min;
            range.maximum = (float)s.Max;
            range.prev = (float)global::System.Math.Max(s.Min, s.Value - 0.01);
            range.next = (float)global::System.Math.Min(s.Max, s.Value + 0.01);
        }

        static void Fill(Setting s, ref BGAPIX_TypeListINT list)
        {
            list.array = Ints(s.List);
            list.length = list.array.Length;
            list.current = IndexOf(s, s.Value);
        }

        static void Fill(Setting s, ref BGAPIX_TypeListFLOAT list)
        {
            list.array = new float[s.List.Length];
            for (int i = 0; i < s.List.Length; i++) list.array[i] = (float)s.List[i];
            list.length = list.array.Length;
            list.current = IndexOf(s, s.Value);
        }

        /// <summary>Reads a feature's state; the other Read overloads also fill its range, list or ids.</summary>
        int Read(string key, ref BGAPI_FeatureState state, [CallerMemberName] string call = null)
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 2, call);
            Fill(Device[key], ref state);
            return Done(SUCCESS, 2, call);
        }

        int Read(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT range, [CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r == SUCCESS) Fill(Device[key], ref range);
            return r;
        }

        int Read(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT range, [CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r == SUCCESS) Fill(Device[key], ref range);
            return r;
        }

        int Read(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT list, [CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r == SUCCESS) Fill(Device[key], ref list);
            return r;
        }

        int Read(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeListFLOAT list, [CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r == SUCCESS) Fill(Device[key], ref list);
            return r;
        }

        /// <summary>Reads the ids an indexed feature offers (counters, timers, user sets ...).</summary>
        int Read(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT ids, [CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r == SUCCESS)
            {
                ids.array = Ints(Device[key].List);
                ids.length = ids.array.Length;
            }
            return r;
        }

        /// <summary>Whether the feature may be written now: implemented, available and not locked.</summary>
        int Writable(string key)
        {
            if (Device == null) return (int)BGAPI_RetCode.NOTOPEN;
            Setting s = Device[key];
            return !s.Impl ? (int)BGAPI_RetCode.NOTIMPLEMENTED
                : !s.Avail ? (int)BGAPI_RetCode.NOTAVAILABLE
                : s.Lock ? (int)BGAPI_RetCode.LOCKED : SUCCESS;
        }

        /// <summary>Writes a value checked against the feature's range or list.</summary>
        int Write(string key, double value, [CallerMemberName] string call = null)
        {
            int r = Writable(key);
            if (r == SUCCESS)
            {
                Setting s = Device[key];
                if (s.List != null)
                {
                    int i = IndexOf(s, value);
                    if (i < 0) r = (int)BGAPI_RetCode.OUTOFRANGE;
                    else s.Value = s.List[i];
                }
                else if (value < s.Min - 1e-6 * global::System.Math.Max(1, global::System.Math.Abs(s.Min))
                    || value > s.Max + 1e-6 * global::System.Math.Max(1, global::System.Math.Abs(s.Max)))
                    r = (int)BGAPI_RetCode.OUTOFRANGE;
                else s.Value = value;
                if (r == SUCCESS) Device.Dependencies();
            }
            return Done(r, 1, call);
        }

        /// <summary>Switches a feature on or off.</summary>
        int Switch(string key, bool on, [CallerMemberName] string call = null)
        {
            int r = Writable(key);
            if (r == SUCCESS)
            {
                Device[key].Enabled = on;
                Device.Dependencies();
            }
            return Done(r, 1, call);
        }

        public int open()
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 1, "open");
            if (opened) return Done((int)BGAPI_RetCode.ALREADYDONE, 1, "open");
            if (Device.OpenedBy != null) return Done((int)BGAPI_RetCode.NOTAVAILABLE, 1, "open");
            opened = true;
            Device.OpenedBy = this;
            return Done(SUCCESS, 1, "open");
        }

        public int createTraceObject(ref TraceObject trace)
        {
            trace = new TraceObject();
            traces.Add(trace);
            return Done(SUCCESS, 1, "createTraceObject");
        }

        public int setImage(ref Image image)
        {
            int r = Device == null ? (int)BGAPI_RetCode.NOTOPEN
                : image == null || image.released ? (int)BGAPI_RetCode.INVALIDPARAMETER
                : images.Contains(image) ? (int)BGAPI_RetCode.ALREADYDONE : SUCCESS;
            if (r == SUCCESS) images.Add(image);
            return Done(r, 1, "setImage");
        }

        public int resetStatistic()
        {
            return Done(Device == null ? (int)BGAPI_RetCode.NOTOPEN : SUCCESS, 1, "resetStatistic");
        }

        public int getDeviceInformation(ref BGAPI_FeatureState state, ref BGAPIX_CameraInfo info)
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 2, "getDeviceInformation");
            state.bIsImpl = state.bIsAvail = state.bIsEnabled = true;
            state.bIsLock = false;
            info.type = BGAPIX_DeviceType.CustomInterfaceDevice;
            // Vendor, manufacturer text and firmware and hardware versions are fixed strings in
            // this stub, while the SDK reports what the connected camera itself holds.
            info.vendorName = "Simulation";
            info.manufactorInfo = "Simulated Camera Link camera";
            info.modelName = Device.Model;
            info.serialNumber = Device.Serial;
            info.label = Device.Model;
            info.firmwareVersion = "1.0";
            info.hardwareVersion = "1.0";
            info.modelIdent = global::System.Array.IndexOf(EntryPoint.Bus, Device) + 1;
            info.MAC_Address = new byte[6] { 0x02, 0, 0, 0, 0, (byte)info.modelIdent };
            Setting ip = Device["PersistentIP"];
            info.IP_Address = Bytes(ip.Avail ? ip.Values : new int[4]);
            info.IP_SubnetMask = Bytes(ip.Avail ? Device["PersistentSubnet"].Values : new int[4]);
            info.IP_Gateway = Bytes(ip.Avail ? Device["PersistentGateway"].Values : new int[4]);
            info.payloadsize = SimulatedCamera.Width * SimulatedCamera.Height;
            info.mtu = ip.Avail ? (int)Device["PacketSize"].Value : 0;
            return Done(SUCCESS, 2, "getDeviceInformation");
        }

        static byte[] Bytes(int[] values)
        {
            byte[] b = new byte[values.Length];
            for (int i = 0; i < b.Length; i++) b[i] = (byte)values[i];
            return b;
        }

        static readonly Dictionary<BGAPI_FeatureId, string> featureKeys = new Dictionary<BGAPI_FeatureId, string>
        {
            { BGAPI_FeatureId.BGAPI_FEATURE_ACQUISITION_START, "AcquisitionStart" },
            { BGAPI_FeatureId.BGAPI_FEATURE_ACQUISITION_STOP, "AcquisitionStop" },
            { BGAPI_FeatureId.BGAPI_FEATURE_GEV_CLOCK_FREQ, "GevClockFrequency" },
            { BGAPI_FeatureId.BGAPI_FEATURE_SYS_CLOCK_FREQ, "SysClockFrequency" },
            { BGAPI_FeatureId.BGAPI_FEATURE_IMAGE_FORMAT_CONTROL, "ImageFormatControl" },
            { BGAPI_FeatureId.BGAPI_FEATURE_INTERFACETAPSCURRENT, "InterfaceTaps" },
            { BGAPI_FeatureId.BGAPI_FEATURE_SLOW_DOWN, "SlowDown" },
            { BGAPI_FeatureId.BGAPI_FEATUREID_CAMERALINKCLOCKFREQUENCY, "CameraLinkClockFrequency" },
            { BGAPI_FeatureId.BGAPI_FEATUREID_SENSORCLOCKFREQUENCY, "SensorClockFrequency" },
            { BGAPI_FeatureId.BGAPI_FEATUREID_CAMERA_CONFIGFILE, "ConfigFile" }
        };

        public int getFeature(BGAPI_FeatureId id, ref Feature feature)
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 2, "getFeature");
            feature = new Feature(this, featureKeys[id]);
            return Done(SUCCESS, 2, "getFeature");
        }

        /// <summary>Writes the value set on the feature's Value; the acquisition features start or stop acquisition.</summary>
        public int setFeature(ref Feature feature)
        {
            if (feature == null || feature.camera != this || feature.value.pending == null)
                return Done((int)BGAPI_RetCode.INVALIDPARAMETER, 1, "setFeature");
            double v = feature.value.pending.Value;
            int r;
            if (feature.key == "AcquisitionStart" || feature.key == "AcquisitionStop")
            {
                r = Writable(feature.key);
                if (r == SUCCESS && v != 1) r = (int)BGAPI_RetCode.OUTOFRANGE;
                if (r == SUCCESS) Start(feature.key == "AcquisitionStart");
                r = Done(r, 1, "setFeature");
            }
            else
                r = Write(feature.key, v, "setFeature");
            if (r == SUCCESS) feature.value.pending = null;
            return r;
        }

        public int setStart(bool start)
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 1, "setStart");
            Start(start);
            return Done(SUCCESS, 1, "setStart");
        }

        void Start(bool start)
        {
            if (Device.Acquiring == start) return;
            Device.Acquiring = start;
            Device.Dependencies();
            Message(start ? BGAPI_MessageId.BGAPI_MESSAGEID_ACQUISITIONSTART : BGAPI_MessageId.BGAPI_MESSAGEID_ACQUISITIONSTOP,
                start ? "acquisition started" : "acquisition stopped");
        }

        public int registerMessageCallback(object callBackOwner, BGAPI_MESSAGE_CALLBACK callback)
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 1, "registerMessageCallback");
            if (callback == null) return Done((int)BGAPI_RetCode.INVALIDPARAMETER, 1, "registerMessageCallback");
            messageOwner = callBackOwner;
            messageCallback = callback;
            return Done(SUCCESS, 1, "registerMessageCallback");
        }

        /// <summary>Reports an event to the message callback when its message is switched on.</summary>
        void Message(BGAPI_MessageId id, string text)
        {
            if (messageCallback != null && Device[SimulatedCamera.Key("MessageState", id)].Value == (int)BGAPI_MessageState.BGAPI_MESSAGESTATE_ON)
                messageCallback(messageOwner, id, Device.Model + "(" + Device.Serial + "): " + text);
        }

        /// <summary>
        /// The camera's serial line. It answers "get NAME", "set NAME VALUE" and "list" (the names of
        /// the features it knows), and answers any other command with UNKNOWNCOMMAND.
        /// </summary>
        public int setCommand(string command, ref BGAPIX_TypeSTRING answer)
        {
            if (Device == null) return Done((int)BGAPI_RetCode.NOTOPEN, 1, "setCommand");
            string[] words = command.Trim().Split(new char[] { ' ' }, global::System.StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            int r = SUCCESS;
            answer.current = "";
            if (verb == "list" && words.Length == 1)
            {
                List<string> names = new List<string>();
                foreach (KeyValuePair<string, Setting> f in Device.Features)
                    if (OnSerialLine(f.Value)) names.Add(f.Key);
                answer.current = string.Join(" ", names.ToArray());
            }
            else if ((verb == "get" && words.Length == 2) || (verb == "set" && words.Length == 3))
            {
                string key = null;
                foreach (KeyValuePair<string, Setting> f in Device.Features)
                    if (string.Equals(f.Key, words[1], global::System.StringComparison.OrdinalIgnoreCase) && OnSerialLine(f.Value)) key = f.Key;
                double v;
                if (key == null)
                    r = (int)BGAPI_RetCode.INVALIDPARAMETER;
                else if (verb == "get")
                    answer.current = key + " = " + (Device[key].OnOff ? (Device[key].Enabled ? 1 : 0)
                        : Device[key].Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                else if (!double.TryParse(words[2], global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out v)
                    || (Device[key].OnOff && v != 0 && v != 1))
                    r = (int)BGAPI_RetCode.INVALIDPARAMETER;
                else
                {
                    r = Device[key].OnOff ? Switch(key, v == 1, "setCommand") : Write(key, v, "setCommand");
                    if (r == SUCCESS) answer.current = "OK";
                    return r;
                }
            }
            else
                r = (int)BGAPI_RetCode.UNKNOWNCOMMAND;
            return Done(r, 1, "setCommand");
        }

        /// <summary>The features the serial line knows: the stored single values of the camera.</summary>
        static bool OnSerialLine(Setting s)
        {
            return s.Stored && s.Values == null && s.Impl && s.Avail;
        }

        /// <summary>The configuration file: an XML text of the camera's current feature values.</summary>
        internal string ConfigurationXml()
        {
            global::System.IO.StringWriter text = new global::System.IO.StringWriter();
            global::System.Xml.XmlWriterSettings settings = new global::System.Xml.XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using (global::System.Xml.XmlWriter xml = global::System.Xml.XmlWriter.Create(text, settings))
            {
                xml.WriteStartElement("CameraConfiguration");
                xml.WriteAttributeString("model", Device.Model);
                xml.WriteAttributeString("serial", Device.Serial);
                foreach (KeyValuePair<string, Setting> f in Device.Features)
                {
                    if (!f.Value.Stored || !f.Value.Impl || !f.Value.Avail) continue;
                    xml.WriteStartElement("Feature");
                    xml.WriteAttributeString("name", f.Key);
                    xml.WriteAttributeString("value", f.Value.Value.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
                    xml.WriteAttributeString("enabled", f.Value.Enabled ? "true" : "false");
                    if (f.Value.Values != null)
                        xml.WriteAttributeString("values", string.Join(" ", global::System.Array.ConvertAll(f.Value.Values, v => v.ToString())));
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }
            return text.ToString();
        }
    }
}
