// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: one simulated camera, the state of every feature the program queries.
using System.Collections.Generic;

namespace BGAPI
{
    /// <summary>One feature of a simulated camera: its four flags, its range or list, its value.</summary>
    internal class Setting
    {
        internal bool Impl = true, Avail = true, Lock, Enabled = true;
        internal double Value, Min, Max;
        /// <summary>For list features the allowed values; Value holds the chosen one.</summary>
        internal double[] List;
        /// <summary>For array features (look-up tables, addresses, regions) the stored values.</summary>
        internal int[] Values;
        /// <summary>True for features that a user set stores and that the configuration file lists.</summary>
        internal bool Stored = true;
        /// <summary>True for features that are switched on and off (Enabled) rather than set to a value.</summary>
        internal bool OnOff;

        internal Setting Copy()
        {
            Setting s = (Setting)MemberwiseClone();
            if (Values != null) s.Values = (int[])Values.Clone();
            return s;
        }
    }

    /// <summary>
    /// The camera behind a BGAPI.Camera object. It lives as long as the simulated bus, so its values
    /// and user sets outlast the program's camera objects, as a real device's do.
    /// </summary>
    internal class SimulatedCamera
    {
        internal const int Width = 1280, Height = 1024;

        internal readonly string Model, Serial;
        internal readonly Dictionary<string, Setting> Features = new Dictionary<string, Setting>();
        internal readonly Dictionary<BGAPI_UserSet, Dictionary<string, Setting>> UserSets = new Dictionary<BGAPI_UserSet, Dictionary<string, Setting>>();
        internal bool Acquiring;
        /// <summary>The camera object that has the camera open; another object can't open it meanwhile.</summary>
        internal Camera OpenedBy;
        internal readonly global::System.Diagnostics.Stopwatch Clock = global::System.Diagnostics.Stopwatch.StartNew();
        readonly bool colour, network;

        internal SimulatedCamera(string model, string serial, bool colour, bool network)
        {
            Model = model;
            Serial = serial;
            this.colour = colour;
            this.network = network;
            LoadDefaults();
            foreach (BGAPI_UserSet set in global::System.Enum.GetValues(typeof(BGAPI_UserSet)))
                UserSets[set] = Snapshot();
        }

        internal static string Key(string name, object index) { return name + "/" + index; }

        internal Setting this[string key] { get { return Features[key]; } }

        /// <summary>The factory state of every feature.</summary>
        internal void LoadDefaults()
        {
            Features.Clear();
            Acquiring = false;
            Range("Exposure", 10, 1000000, 20000);
            List("ExposureMode", typeof(BGAPI_ExposureMode), 0);
            Range("Gain", 0, 24, 0);
            Range("DigitalGain", 1, 4, 1);
            List("GainAutoMode", typeof(BGAPI_AutomaticMode), (int)BGAPI_AutomaticMode.BGAPI_AUTOMATICMODE_CONTINUOUS);
            Range("GainAutoMaximum", 0, 24, 12);
            Range("Offset", 0, 255, 16);
            Range("Gamma", 0.4, 2.5, 1);
            foreach (string c in new string[] { "L", "a", "b" })
            {
                Supported(Range("Offset" + c, -128, 127, 0), colour);
                Supported(Range("Gain" + c, 0, 4, 1), colour);
            }
            Supported(List("GainAutoBalance", typeof(BGAPI_AutomaticMode), 0), colour);
            Supported(Switch("WhiteBalance", false), colour);
            foreach (string c in new string[] { "Red", "Green", "Blue" })
                Supported(Range("WhiteBalance" + c, 0.5, 4, 1), colour);
            Supported(Roi("WhiteBalanceRoi", true), colour);
            Range("ScalingFactorX", 0.25, 4, 1);
            Range("ScalingFactorY", 0.25, 4, 1);
            Switch("BrightnessCorrection", false);
            Supported(Switch("Cooler", false), colour);
            Switch("DefectPixelCorrection", true);
            Command("AsyncReset");
            Command("FactorySettings");
            Command("Reboot").Avail = network;

            Switch("Trigger", false);
            List("TriggerSource", typeof(BGAPI_TriggerSource), 0);
            List("TriggerActivation", typeof(BGAPI_Activation), 0);
            Range("TriggerDelay", 0, 1000000, 0);
            Switch("Flash", false);
            List("FlashActivation", typeof(BGAPI_Activation), 0);
            Range("FlashDelay", 0, 100000, 0);
            Counter("FrameCounterSoftware");
            Counter("FrameCounterHardware");
            Ids("Counters", typeof(BGAPI_Counter));
            foreach (object c in global::System.Enum.GetValues(typeof(BGAPI_Counter)))
            {
                Counter(Key("Counter", c));
                List(Key("CounterEventSource", c), typeof(BGAPI_TriggerSource), 0);
                List(Key("CounterEventActivation", c), typeof(BGAPI_Activation), 0);
            }
            Ids("Timers", typeof(BGAPI_Timer));
            foreach (object t in global::System.Enum.GetValues(typeof(BGAPI_Timer)))
            {
                Range(Key("TimerDelay", t), 0, 10000000, 0);
                Range(Key("TimerDuration", t), 1, 10000000, 1000);
                List(Key("TimerTriggerSource", t), typeof(BGAPI_TriggerSource), 0);
                List(Key("TimerTriggerActivation", t), typeof(BGAPI_Activation), 0);
            }
            Ids("PWM", typeof(BGAPI_PWM));
            foreach (object p in global::System.Enum.GetValues(typeof(BGAPI_PWM)))
            {
                Switch(Key("PWMEnable", p), false);
                Range(Key("PWMFrequency", p), 1, 1000, 100);
                Range(Key("PWMDutyCycle", p), 0, 100, 50);
                Range(Key("PWMOverPowerThreshold", p), 0, 100, 80);
            }
            Ids("DeviceClock", typeof(BGAPI_DeviceClock));
            Range(Key("DeviceClockFrequency", BGAPI_DeviceClock.BGAPI_DEVICECLOCK_GENERAL), 1e6, 100e6, 40e6);
            Range(Key("DeviceClockFrequency", BGAPI_DeviceClock.BGAPI_DEVICECLOCK_SENSOR), 1e6, 50e6, 24e6);
            Values("CameraLinkClockFrequency", 40e6, 40e6, 65e6, 85e6);
            Values("SensorClockFrequency", 24e6, 24e6, 40e6);
            Supported(Command("GevClockFrequency"), false);
            Supported(Command("SysClockFrequency"), false);
            Values("SlowDown", 1, 1, 2, 4);
            Values("InterfaceTaps", 2, 1, 2, 3, 4, 8);

            Supported(Ids("LookUpTable", typeof(BGAPI_LookUpTable)), colour);
            foreach (object l in global::System.Enum.GetValues(typeof(BGAPI_LookUpTable)))
            {
                Setting s = Supported(Switch(Key("LookUpTableState", l), false), colour);
                s.Min = 0;
                s.Max = 255;
                s.Values = Identity(256);
            }
            Switch("LookupTableGamma", false);
            foreach (string c in new string[] { "R", "G", "B" })
                Switch("LookupTableGamma" + c, true).Values = Identity(256);
            List("HDRProcessingUnit", typeof(BGAPI_ProcessingUnit), 0);
            Switch("HDREnable", false);
            Range("HDRNumberOfImages", 1, 4, 2);
            for (int i = 0; i < 4; i++)
            {
                Ids(Key("HDRParameters", i), typeof(BGAPI_HDRParameter));
                Range(Key(Key("HDRParameter", i), BGAPI_HDRParameter.BGAPI_HDRPARAMETER_EXPOSURE), 10, 1000000, 1000 * (i + 1));
                Range(Key(Key("HDRParameter", i), BGAPI_HDRParameter.BGAPI_HDRPARAMETER_POTENTIAL), 0, 100, 100 - 20 * i);
            }
            Ids("Message", typeof(BGAPI_MessageId));
            foreach (object m in global::System.Enum.GetValues(typeof(BGAPI_MessageId)))
                List(Key("MessageState", m), typeof(BGAPI_MessageState), 0);

            Address("Multicast", false, 239, 255, 0, 1);
            Address("MulticastMessage", false, 239, 255, 0, 2);
            // The persistent network settings outlast user sets, factory settings and reboots.
            Address("PersistentIP", false, 192, 168, 0, 10).Stored = false;
            Address("PersistentSubnet", true, 255, 255, 255, 0).Stored = false;
            Address("PersistentGateway", true, 192, 168, 0, 1).Stored = false;
            Setting dhcp = Switch("DHCP", true);
            dhcp.Avail = network;
            dhcp.Stored = false;
            Switch("HeartBeatEnable", true).Avail = network;
            Range("HeartBeatTimeout", 500, 60000, 3000).Avail = network;
            Range("PacketDelay", 0, 100000, 0).Avail = network;
            Range("PacketSize", 576, 9000, 1500).Avail = network;
            Range("TransmissionDelay", 0, 1000000, 0).Avail = network;
            Range("ActionCommands", 0, int.MaxValue, 0).Avail = network;

            Roi("PartialScan", false);
            List("Readout", typeof(BGAPI_Readout), 0);
            List("Shutter", typeof(BGAPI_Shutter), 0);
            List("SensorDigitizationTaps", typeof(BGAPI_SensorDigitizationTaps), 1);
            List("FlipType", typeof(BGAPI_FlipType), 0);
            Values("ImageFormat", 0, 0, 1, 2);
            for (int f = 0; f < 3; f++)
            {
                Values(Key("PixelFormat", f), 0x01080001, 0x01080001, 0x01100003, 0x01100005);
                Values(Key("FramesPerSeconds", f), 15 << f, 7.5, 15, 30, 60, 120);
            }
            Range("FramesPerSecondsContinuous", 1, 120, 30);
            Ids("UserSet", typeof(BGAPI_UserSet));
            List("UserSetDefault", typeof(BGAPI_UserSet), 0);
            List("Lines", 0, 0, 1, 2, 3);
            Range("LineStatus", 0, 15, 0);
            List("TestPattern", 0, 0, 1, 2, 3);
            Command("AcquisitionStart");
            Command("AcquisitionStop");
            Command("ImageFormatControl");
            Command("TemperatureSensors");
            Command("TimeStamp");
            Command("ConfigFile");
            Dependencies();
        }

        /// <summary>
        /// The locks that follow from other features: a value that the camera sets itself, or that
        /// must not change while images are taken, can't be written.
        /// </summary>
        internal void Dependencies()
        {
            bool autoGain = this["GainAutoMode"].Value != (int)BGAPI_AutomaticMode.BGAPI_AUTOMATICMODE_OFF;
            this["Gain"].Lock = autoGain;
            this["DigitalGain"].Lock = autoGain;
            this["Exposure"].Lock = this["ExposureMode"].Value == (int)BGAPI_ExposureMode.BGAPI_EXPOSUREMODE_TRIGGERWIDTH;
            this["FramesPerSecondsContinuous"].Lock = this["Trigger"].Enabled;
            foreach (string k in new string[] { "UserSet", "UserSetDefault", "FactorySettings", "PartialScan", "ImageFormat",
                "Readout", "SensorDigitizationTaps", "InterfaceTaps", "PacketSize", "CameraLinkClockFrequency" })
                this[k].Lock = Acquiring;
            foreach (object f in new object[] { 0, 1, 2 })
                this[Key("PixelFormat", f)].Lock = Acquiring;
        }

        /// <summary>The stored features' state, for a user set.</summary>
        internal Dictionary<string, Setting> Snapshot()
        {
            Dictionary<string, Setting> set = new Dictionary<string, Setting>();
            foreach (KeyValuePair<string, Setting> f in Features)
                if (f.Value.Stored) set[f.Key] = f.Value.Copy();
            return set;
        }

        internal void Restore(Dictionary<string, Setting> set)
        {
            foreach (KeyValuePair<string, Setting> f in set)
            {
                Setting s = Features[f.Key];
                s.Value = f.Value.Value;
                s.Enabled = f.Value.Enabled;
                if (f.Value.Values != null) s.Values = (int[])f.Value.Values.Clone();
            }
            Dependencies();
        }

        /// <summary>A feature the camera's software does not support is not available either.</summary>
        static Setting Supported(Setting s, bool supported)
        {
            s.Impl = s.Avail = supported;
            return s;
        }

        static int[] Identity(int n)
        {
            int[] a = new int[n];
            for (int i = 0; i < n; i++) a[i] = i;
            return a;
        }

        Setting Add(string key, Setting s)
        {
            Features[key] = s;
            return s;
        }

        Setting Range(string key, double min, double max, double value)
        {
            return Add(key, new Setting { Min = min, Max = max, Value = value });
        }

        Setting Counter(string key)
        {
            return Add(key, new Setting { Min = 0, Max = int.MaxValue, Stored = false });
        }

        Setting Switch(string key, bool on)
        {
            return Add(key, new Setting { Enabled = on, OnOff = true });
        }

        Setting Command(string key)
        {
            return Add(key, new Setting { Stored = false });
        }

        /// <summary>A list feature: the chosen value and the values it may take.</summary>
        Setting List(string key, double value, params double[] list)
        {
            return Add(key, new Setting { Value = value, List = list });
        }

        /// <summary>A list feature offering every member of an enum, in order, so index and value agree.</summary>
        Setting List(string key, global::System.Type members, int value)
        {
            global::System.Array all = global::System.Enum.GetValues(members);
            double[] list = new double[all.Length];
            for (int i = 0; i < all.Length; i++) list[i] = global::System.Convert.ToInt32(all.GetValue(i));
            return List(key, value, list);
        }

        Setting Values(string key, double value, params double[] list)
        {
            return List(key, value, list);
        }

        /// <summary>The ids an indexed feature offers (counters, timers, user sets ...).</summary>
        Setting Ids(string key, global::System.Type members)
        {
            Setting s = List(key, members, 0);
            s.Stored = false;
            return s;
        }

        Setting Address(string key, bool on, params int[] bytes)
        {
            Setting s = Switch(key, on);
            s.Values = bytes;
            s.Min = 0;
            s.Max = 255;
            s.Avail = network;
            return s;
        }

        /// <summary>A region of the sensor: left, top, right, bottom in Values, the whole sensor at first.</summary>
        Setting Roi(string key, bool on)
        {
            Setting s = Switch(key, on);
            s.Values = new int[] { 0, 0, Width - 1, Height - 1 };
            return s;
        }
    }
}
