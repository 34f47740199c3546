// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: the camera's feature calls, each on the state kept in SimulatedCamera.
namespace BGAPI
{
    public partial class Camera
    {
        static string Key(string name, object index) { return SimulatedCamera.Key(name, index); }

        // Exposure, gain, offset and image corrections

        public int getExposure(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT exposure) { return Read("Exposure", ref state, ref exposure); }
        public int setExposure(int exposure) { return Write("Exposure", exposure); }
        public int getExposureMode(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT modes) { return Read("ExposureMode", ref state, ref modes); }
        public int setExposureMode(BGAPI_ExposureMode mode) { return Write("ExposureMode", (int)mode); }
        public int getGain(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT gain) { return Read("Gain", ref state, ref gain); }
        public int setGain(float gain) { return Write("Gain", gain); }
        public int getDigitalGain(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT gain) { return Read("DigitalGain", ref state, ref gain); }
        public int setDigitalGain(int gain) { return Write("DigitalGain", gain); }
        public int getGainAutoMode(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT modes) { return Read("GainAutoMode", ref state, ref modes); }
        public int setGainAutoMode(BGAPI_AutomaticMode mode) { return Write("GainAutoMode", (int)mode); }
        public int getGainAutoMaximum(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT maximum) { return Read("GainAutoMaximum", ref state, ref maximum); }
        public int setGainAutoMaximum(float maximum) { return Write("GainAutoMaximum", maximum); }
        public int getGainAutoBalance(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT modes) { return Read("GainAutoBalance", ref state, ref modes); }
        public int setGainAutoBalance(BGAPI_AutomaticMode mode) { return Write("GainAutoBalance", (int)mode); }
        public int getOffset(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT offset) { return Read("Offset", ref state, ref offset); }
        public int setOffset(int offset) { return Write("Offset", offset); }
        public int getGamma(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT gamma) { return Read("Gamma", ref state, ref gamma); }
        public int setGamma(float gamma) { return Write("Gamma", gamma); }
        public int getOffsetL(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT offset) { return Read("OffsetL", ref state, ref offset); }
        public int setOffsetL(int offset) { return Write("OffsetL", offset); }
        public int getOffseta(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT offset) { return Read("Offseta", ref state, ref offset); }
        public int setOffseta(int offset) { return Write("Offseta", offset); }
        public int getOffsetb(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT offset) { return Read("Offsetb", ref state, ref offset); }
        public int setOffsetb(int offset) { return Write("Offsetb", offset); }
        public int getGainL(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT gain) { return Read("GainL", ref state, ref gain); }
        public int setGainL(float gain) { return Write("GainL", gain); }
        public int getGaina(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT gain) { return Read("Gaina", ref state, ref gain); }
        public int setGaina(float gain) { return Write("Gaina", gain); }
        public int getGainb(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT gain) { return Read("Gainb", ref state, ref gain); }
        public int setGainb(float gain) { return Write("Gainb", gain); }
        public int getScalingFactorX(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT factor) { return Read("ScalingFactorX", ref state, ref factor); }
        public int setScalingFactorX(float factor) { return Write("ScalingFactorX", factor); }
        public int getScalingFactorY(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT factor) { return Read("ScalingFactorY", ref state, ref factor); }
        public int setScalingFactorY(float factor) { return Write("ScalingFactorY", factor); }
        public int getBrightnessCorrection(ref BGAPI_FeatureState state) { return Read("BrightnessCorrection", ref state); }
        public int setBrightnessCorrection(bool enable) { return Switch("BrightnessCorrection", enable); }
        public int getDefectPixelCorrection(ref BGAPI_FeatureState state) { return Read("DefectPixelCorrection", ref state); }
        public int setDefectPixelCorrection(bool enable) { return Switch("DefectPixelCorrection", enable); }
        public int getCooler(ref BGAPI_FeatureState state) { return Read("Cooler", ref state); }
        public int setCooler(bool enable) { return Switch("Cooler", enable); }

        public int getWhiteBalance(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT red, ref BGAPIX_TypeRangeFLOAT green, ref BGAPIX_TypeRangeFLOAT blue, ref BGAPIX_TypeROI roi)
        {
            int r = Read("WhiteBalanceRoi", ref state, ref roi);
            if (r != SUCCESS) return r;
            Fill(Device["WhiteBalanceRed"], ref red);
            Fill(Device["WhiteBalanceGreen"], ref green);
            Fill(Device["WhiteBalanceBlue"], ref blue);
            Fill(Device["WhiteBalance"], ref state);
            return r;
        }

        /// <summary>Switches white balancing on or off with the three colour ratios.</summary>
        public int setWhiteBalance(bool enable, float red, float green, float blue)
        {
            Setting[] ratios = Device == null ? null : new Setting[] { Device["WhiteBalanceRed"], Device["WhiteBalanceGreen"], Device["WhiteBalanceBlue"] };
            float[] values = { red, green, blue };
            int r = Writable("WhiteBalance");
            for (int i = 0; r == SUCCESS && i < 3; i++)
                if (values[i] < ratios[i].Min || values[i] > ratios[i].Max) r = (int)BGAPI_RetCode.OUTOFRANGE;
            if (r == SUCCESS)
            {
                for (int i = 0; i < 3; i++) ratios[i].Value = values[i];
                Device["WhiteBalance"].Enabled = enable;
            }
            return Done(r, 1, "setWhiteBalance");
        }

        /// <summary>
        /// One-shot white balance over a region of the sensor: the simulated scene is grey under a
        /// light that reads red 0.8 and blue 0.9 of green, so the ratios become their inverse.
        /// </summary>
        public int doWhiteBalance(int left, int top, int right, int bottom)
        {
            int r = Writable("WhiteBalance");
            if (r == SUCCESS && !OnSensor(left, top, right, bottom))
                r = (int)BGAPI_RetCode.OUTOFRANGE;
            if (r == SUCCESS)
            {
                // The ratios are set to fixed values here, whatever the region contains, unlike a
                // real one-shot white balance, which measures the image inside the region. The
                // region's coordinates are only stored.
                Device["WhiteBalanceRoi"].Values = new int[] { left, top, right, bottom };
                Device["WhiteBalanceRed"].Value = 1 / 0.8;
                Device["WhiteBalanceGreen"].Value = 1;
                Device["WhiteBalanceBlue"].Value = 1 / 0.9;
            }
            return Done(r, 1, "doWhiteBalance");
        }

        /// <summary>Whether a region lies on the sensor with its left/top corner before its right/bottom one.</summary>
        static bool OnSensor(int left, int top, int right, int bottom)
        {
            return 0 <= left && left < right && right < SimulatedCamera.Width && 0 <= top && top < bottom && bottom < SimulatedCamera.Height;
        }

        int Read(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeROI roi, [global::System.Runtime.CompilerServices.CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r != SUCCESS) return r;
            int[] v = Device[key].Values;
            roi.curleft = v[0];
            roi.curtop = v[1];
            roi.curright = v[2];
            roi.curbottom = v[3];
            roi.minleft = roi.mintop = 0;
            roi.minright = roi.minbottom = 1;
            roi.maxleft = roi.maxright = SimulatedCamera.Width - 1;
            roi.maxtop = roi.maxbottom = SimulatedCamera.Height - 1;
            return r;
        }

        // Trigger, flash, counters, timers, PWM, clocks

        public int getTrigger(ref BGAPI_FeatureState state) { return Read("Trigger", ref state); }
        public int setTrigger(bool enable) { return Switch("Trigger", enable); }
        public int getTriggerSource(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT sources) { return Read("TriggerSource", ref state, ref sources); }
        public int setTriggerSource(BGAPI_TriggerSource source) { return Write("TriggerSource", (int)source); }
        public int getTriggerActivation(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT activations) { return Read("TriggerActivation", ref state, ref activations); }
        public int setTriggerActivation(BGAPI_Activation activation) { return Write("TriggerActivation", (int)activation); }
        public int getTriggerDelay(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT delay) { return Read("TriggerDelay", ref state, ref delay); }
        public int setTriggerDelay(int delay) { return Write("TriggerDelay", delay); }

        /// <summary>
        /// Triggers one image: allowed while the trigger is on. The frame counters count it, so do the
        /// counters whose event source is the trigger's source, and the trigger and exposure messages go out.
        /// </summary>
        public int doTrigger()
        {
            int r = Writable("Trigger");
            if (r == SUCCESS && !Device["Trigger"].Enabled) r = (int)BGAPI_RetCode.NOTAVAILABLE;
            if (r == SUCCESS) Trigger();
            return Done(r, 1, "doTrigger");
        }

        void Trigger()
        {
            Device["FrameCounterSoftware"].Value++;
            Device["FrameCounterHardware"].Value++;
            foreach (object c in global::System.Enum.GetValues(typeof(BGAPI_Counter)))
                if (Device[Key("CounterEventSource", c)].Value == Device["TriggerSource"].Value)
                    Device[Key("Counter", c)].Value++;
            string source = ((BGAPI_TriggerSource)(int)Device["TriggerSource"].Value).ToString();
            Message(BGAPI_MessageId.BGAPI_MESSAGEID_TRIGGER, "trigger from " + source);
            Message(BGAPI_MessageId.BGAPI_MESSAGEID_EXPOSURESTART, "exposure started");
            Message(BGAPI_MessageId.BGAPI_MESSAGEID_EXPOSUREEND, "exposure ended after " + Device["Exposure"].Value + " us");
        }

        public int getFlash(ref BGAPI_FeatureState state) { return Read("Flash", ref state); }
        public int setFlash(bool enable) { return Switch("Flash", enable); }
        public int getFlashActivation(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT activations) { return Read("FlashActivation", ref state, ref activations); }
        public int setFlashActivation(BGAPI_Activation activation) { return Write("FlashActivation", (int)activation); }
        public int getFlashDelay(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT delay) { return Read("FlashDelay", ref state, ref delay); }

        /// <summary>The flash delay is counted from the trigger, so it is handed over with a trigger delay, which must lie in the trigger delay's range.</summary>
        public int setFlashDelay(int delay, int triggerDelay)
        {
            if (Device != null && (triggerDelay < Device["TriggerDelay"].Min || triggerDelay > Device["TriggerDelay"].Max))
                return Done((int)BGAPI_RetCode.OUTOFRANGE, 1, "setFlashDelay");
            return Write("FlashDelay", delay);
        }

        public int getFrameCounter(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT software, ref BGAPIX_TypeRangeINT hardware)
        {
            int r = Read("FrameCounterHardware", ref state, ref hardware);
            if (r == SUCCESS) Fill(Device["FrameCounterSoftware"], ref software);
            return r;
        }

        public int setFrameCounter(int software, int hardware)
        {
            int r = Writable("FrameCounterSoftware");
            if (r == SUCCESS && (software < 0 || hardware < 0)) r = (int)BGAPI_RetCode.OUTOFRANGE;
            if (r == SUCCESS)
            {
                Device["FrameCounterSoftware"].Value = software;
                Device["FrameCounterHardware"].Value = hardware;
            }
            return Done(r, 1, "setFrameCounter");
        }

        public int getCounters(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT counters) { return Read("Counters", ref state, ref counters); }
        public int getCounter(BGAPI_Counter counter, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT value) { return Read(Key("Counter", counter), ref state, ref value); }
        public int setCounter(BGAPI_Counter counter, int value) { return Write(Key("Counter", counter), value); }
        public int getCounterEventSource(BGAPI_Counter counter, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT sources) { return Read(Key("CounterEventSource", counter), ref state, ref sources); }
        public int setCounterEventSource(BGAPI_Counter counter, BGAPI_TriggerSource source) { return Write(Key("CounterEventSource", counter), (int)source); }
        public int getCounterEventActivation(BGAPI_Counter counter, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT activations) { return Read(Key("CounterEventActivation", counter), ref state, ref activations); }
        public int setCounterEventActivation(BGAPI_Counter counter, BGAPI_Activation activation) { return Write(Key("CounterEventActivation", counter), (int)activation); }

        public int getTimers(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT timers) { return Read("Timers", ref state, ref timers); }
        public int getTimerDelay(BGAPI_Timer timer, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT delay) { return Read(Key("TimerDelay", timer), ref state, ref delay); }
        public int setTimerDelay(BGAPI_Timer timer, int delay) { return Write(Key("TimerDelay", timer), delay); }
        public int getTimerDuration(BGAPI_Timer timer, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT duration) { return Read(Key("TimerDuration", timer), ref state, ref duration); }
        public int setTimerDuration(BGAPI_Timer timer, int duration) { return Write(Key("TimerDuration", timer), duration); }
        public int getTimerTriggerSource(BGAPI_Timer timer, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT sources) { return Read(Key("TimerTriggerSource", timer), ref state, ref sources); }
        public int setTimerTriggerSource(BGAPI_Timer timer, BGAPI_TriggerSource source) { return Write(Key("TimerTriggerSource", timer), (int)source); }
        public int getTimerTriggerActivation(BGAPI_Timer timer, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT activations) { return Read(Key("TimerTriggerActivation", timer), ref state, ref activations); }
        public int setTimerTriggerActivation(BGAPI_Timer timer, BGAPI_Activation activation) { return Write(Key("TimerTriggerActivation", timer), (int)activation); }

        public int getPWM(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT pwms) { return Read("PWM", ref state, ref pwms); }
        public int getPWMEnable(BGAPI_PWM pwm, ref BGAPI_FeatureState state) { return Read(Key("PWMEnable", pwm), ref state); }
        public int setPWMEnable(BGAPI_PWM pwm, bool enable) { return Switch(Key("PWMEnable", pwm), enable); }
        public int getPWMFrequency(BGAPI_PWM pwm, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT frequency) { return Read(Key("PWMFrequency", pwm), ref state, ref frequency); }
        public int setPWMFrequency(BGAPI_PWM pwm, float frequency) { return Write(Key("PWMFrequency", pwm), frequency); }
        public int getPWMDutyCycle(BGAPI_PWM pwm, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT dutyCycle) { return Read(Key("PWMDutyCycle", pwm), ref state, ref dutyCycle); }
        public int setPWMDutyCycle(BGAPI_PWM pwm, float dutyCycle) { return Write(Key("PWMDutyCycle", pwm), dutyCycle); }
        public int getPWMOverPowerThreshold(BGAPI_PWM pwm, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT threshold) { return Read(Key("PWMOverPowerThreshold", pwm), ref state, ref threshold); }
        public int setPWMOverPowerThreshold(BGAPI_PWM pwm, float threshold) { return Write(Key("PWMOverPowerThreshold", pwm), threshold); }

        public int getDeviceClock(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT clocks) { return Read("DeviceClock", ref state, ref clocks); }
        public int getDeviceClockFrequency(BGAPI_DeviceClock clock, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT frequency) { return Read(Key("DeviceClockFrequency", clock), ref state, ref frequency); }
        public int setDeviceClockFrequency(BGAPI_DeviceClock clock, float frequency) { return Write(Key("DeviceClockFrequency", clock), frequency); }

        public int getAsyncReset(ref BGAPI_FeatureState state) { return Read("AsyncReset", ref state); }

        /// <summary>Restarts the image sequence: the frame counters start again from 0.</summary>
        public int doAsyncReset(bool delay)
        {
            int r = Writable("AsyncReset");
            if (r == SUCCESS)
                Device["FrameCounterSoftware"].Value = Device["FrameCounterHardware"].Value = 0;
            return Done(r, 1, "doAsyncReset");
        }

        // Look-up tables, HDR, messages

        public int getLookUpTable(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT tables) { return Read("LookUpTable", ref state, ref tables); }
        public int getLookUpTableState(BGAPI_LookUpTable table, ref BGAPI_FeatureState state) { return Read(Key("LookUpTableState", table), ref state); }
        public int setLookUpTableState(BGAPI_LookUpTable table, bool enable) { return Switch(Key("LookUpTableState", table), enable); }

        /// <summary>The table's entries, the index last written (with the index range) and the value range.</summary>
        public int getLookUpTableValues(BGAPI_LookUpTable table, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT index, ref BGAPIX_TypeLargeArrayINT values, ref BGAPIX_TypeINT minimum, ref BGAPIX_TypeINT maximum)
        {
            int r = Read(Key("LookUpTableState", table), ref state, ref index);
            if (r != SUCCESS) return r;
            Setting s = Device[Key("LookUpTableState", table)];
            index.minimum = 0;
            index.maximum = s.Values.Length - 1;
            values.array = (int[])s.Values.Clone();
            values.length = values.array.Length;
            minimum.current = (int)s.Min;
            maximum.current = (int)s.Max;
            return r;
        }

        public int setLookUpTableValue(BGAPI_LookUpTable table, int index, int value)
        {
            string key = Key("LookUpTableState", table);
            int r = Writable(key);
            Setting s = r == SUCCESS ? Device[key] : null;
            if (r == SUCCESS && (index < 0 || index >= s.Values.Length || value < s.Min || value > s.Max)) r = (int)BGAPI_RetCode.OUTOFRANGE;
            if (r == SUCCESS)
            {
                s.Values[index] = value;
                s.Value = index;
            }
            return Done(r, 1, "setLookUpTableValue");
        }

        public int getLookupTableGamma(ref BGAPI_FeatureState state, ref BGAPIX_TypeLargeArrayINT red, ref BGAPIX_TypeLargeArrayINT green, ref BGAPIX_TypeLargeArrayINT blue)
        {
            int r = Read("LookupTableGamma", ref state);
            if (r != SUCCESS) return r;
            red.array = (int[])Device["LookupTableGammaR"].Values.Clone();
            green.array = (int[])Device["LookupTableGammaG"].Values.Clone();
            blue.array = (int[])Device["LookupTableGammaB"].Values.Clone();
            red.length = green.length = blue.length = red.array.Length;
            return r;
        }

        /// <summary>Switches the gamma table on or off; with a size (256, 1024 or 4096 entries) the three tables are loaded too.</summary>
        public int setLookupTableGamma(bool enable, int[] red, int[] green, int[] blue, int size)
        {
            int r = Writable("LookupTableGamma");
            if (r == SUCCESS && size != 0 && (size != 256 && size != 1024 && size != 4096 || red.Length < size || green.Length < size || blue.Length < size))
                r = (int)BGAPI_RetCode.INVALIDPARAMETER;
            if (r == SUCCESS)
            {
                Device["LookupTableGamma"].Enabled = enable;
                if (size != 0)
                {
                    Device["LookupTableGammaR"].Values = (int[])red.Clone();
                    Device["LookupTableGammaG"].Values = (int[])green.Clone();
                    Device["LookupTableGammaB"].Values = (int[])blue.Clone();
                }
            }
            return Done(r, 1, "setLookupTableGamma");
        }

        public int getHDRProcessingUnit(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT units) { return Read("HDRProcessingUnit", ref state, ref units); }
        public int getHDREnable(ref BGAPI_FeatureState state) { return Read("HDREnable", ref state); }
        public int setHDREnable(bool enable) { return Switch("HDREnable", enable); }
        public int getHDRNumberOfImages(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT images) { return Read("HDRNumberOfImages", ref state, ref images); }
        public int setHDRNumberOfImages(int images) { return Write("HDRNumberOfImages", images); }

        /// <summary>The parameters of one HDR image; each image the camera can take has them.</summary>
        public int getHDRParameters(int image, ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT parameters)
        {
            if (!HDRImage(image)) return Done((int)BGAPI_RetCode.OUTOFRANGE, 2, "getHDRParameters");
            return Read(Key("HDRParameters", image), ref state, ref parameters);
        }

        public int getHDRParameter(int image, BGAPI_HDRParameter parameter, ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT value)
        {
            if (!HDRImage(image)) return Done((int)BGAPI_RetCode.OUTOFRANGE, 2, "getHDRParameter");
            return Read(Key(Key("HDRParameter", image), parameter), ref state, ref value);
        }

        public int setHDRParameter(int image, BGAPI_HDRParameter parameter, float value)
        {
            if (!HDRImage(image)) return Done((int)BGAPI_RetCode.OUTOFRANGE, 1, "setHDRParameter");
            return Write(Key(Key("HDRParameter", image), parameter), value);
        }

        bool HDRImage(int image)
        {
            return Device == null || (image >= 0 && image < Device["HDRNumberOfImages"].Max);
        }

        public int getMessage(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT messages) { return Read("Message", ref state, ref messages); }
        public int getMessageState(BGAPI_MessageId message, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT states) { return Read(Key("MessageState", message), ref state, ref states); }
        public int setMessage(BGAPI_MessageId message, BGAPI_MessageState messageState) { return Write(Key("MessageState", message), (int)messageState); }

        // Network (GigE) features

        public int getMulticast(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayBYTE address) { return ReadAddress("Multicast", ref state, ref address); }
        public int setMulticast(bool enable, byte[] address) { return SwitchAddress("Multicast", enable, address); }
        public int getMulticastMessage(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayBYTE address) { return ReadAddress("MulticastMessage", ref state, ref address); }
        public int setMulticastMessage(bool enable, byte[] address) { return SwitchAddress("MulticastMessage", enable, address); }

        public int getGVSPersistentIP(ref BGAPI_FeatureState state, ref BGAPIX_TypeBOOL enable, ref BGAPIX_TypeArrayBYTE ip, ref BGAPIX_TypeArrayBYTE subnet, ref BGAPIX_TypeArrayBYTE gateway)
        {
            int r = ReadAddress("PersistentIP", ref state, ref ip);
            if (r != SUCCESS) return r;
            Fill(Device["PersistentSubnet"], ref subnet);
            Fill(Device["PersistentGateway"], ref gateway);
            enable.bcur = state.bIsEnabled;
            return r;
        }

        public int setGVSPersistentIP(bool enable, byte[] ip, byte[] subnet, byte[] gateway, int length)
        {
            int r = Writable("PersistentIP");
            if (r == SUCCESS && (length != 4 || ip == null || subnet == null || gateway == null || ip.Length < 4 || subnet.Length < 4 || gateway.Length < 4))
                r = (int)BGAPI_RetCode.INVALIDPARAMETER;
            if (r == SUCCESS)
            {
                Device["PersistentIP"].Enabled = enable;
                Device["PersistentIP"].Values = Ints(ip);
                Device["PersistentSubnet"].Values = Ints(subnet);
                Device["PersistentGateway"].Values = Ints(gateway);
            }
            return Done(r, 1, "setGVSPersistentIP");
        }

        public int getGVSDHCP(ref BGAPI_FeatureState state, ref BGAPIX_TypeBOOL enable)
        {
            int r = Read("DHCP", ref state);
            if (r == SUCCESS) enable.bcur = state.bIsEnabled;
            return r;
        }

        public int setGVSDHCP(bool enable) { return Switch("DHCP", enable); }
        public int getReboot(ref BGAPI_FeatureState state) { return Read("Reboot", ref state); }

        /// <summary>Restarts the camera: acquisition stops, the counters start from 0 and the default user set is loaded.</summary>
        public int doReboot()
        {
            int r = Writable("Reboot");
            if (r == SUCCESS)
            {
                Start(false);
                Device.Restore(Device.UserSets[(BGAPI_UserSet)(int)Device["UserSetDefault"].Value]);
                Device["FrameCounterSoftware"].Value = Device["FrameCounterHardware"].Value = 0;
                foreach (object c in global::System.Enum.GetValues(typeof(BGAPI_Counter)))
                    Device[Key("Counter", c)].Value = 0;
            }
            return Done(r, 1, "doReboot");
        }

        public int getGVSHeartBeatEnable(ref BGAPI_FeatureState state) { return Read("HeartBeatEnable", ref state); }
        public int setGVSHeartBeatEnable(bool enable) { return Switch("HeartBeatEnable", enable); }
        public int getGVSHeartBeatTimeout(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT timeout) { return Read("HeartBeatTimeout", ref state, ref timeout); }
        public int setGVSHeartBeatTimeout(int timeout) { return Write("HeartBeatTimeout", timeout); }

        public int getGVSPacketDelay(ref BGAPI_FeatureState state, ref BGAPIX_TypeINT delay)
        {
            int r = Read("PacketDelay", ref state);
            if (r == SUCCESS) delay.current = (int)Device["PacketDelay"].Value;
            return r;
        }

        public int setGVSPacketDelay(int delay) { return Write("PacketDelay", delay); }
        public int getPacketSize(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT size) { return Read("PacketSize", ref state, ref size); }
        public int setPacketSize(int size) { return Write("PacketSize", size); }
        public int getTransmissionDelay(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT delay) { return Read("TransmissionDelay", ref state, ref delay); }
        public int setTransmissionDelay(int delay) { return Write("TransmissionDelay", delay); }
        public int getActionCommands(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT deviceKey) { return Read("ActionCommands", ref state, ref deviceKey); }
        public int setActionCommands(int deviceKey) { return Write("ActionCommands", deviceKey); }

        /// <summary>An action command reaches the camera when its device key is the camera's: it triggers an image.</summary>
        public int doActionCommand(int deviceKey)
        {
            int r = Writable("ActionCommands");
            if (r == SUCCESS && deviceKey != (int)Device["ActionCommands"].Value) r = (int)BGAPI_RetCode.INVALIDPARAMETER;
            if (r == SUCCESS) Trigger();
            return Done(r, 1, "doActionCommand");
        }

        int ReadAddress(string key, ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayBYTE address, [global::System.Runtime.CompilerServices.CallerMemberName] string call = null)
        {
            int r = Read(key, ref state, call);
            if (r == SUCCESS) Fill(Device[key], ref address);
            return r;
        }

        static void Fill(Setting s, ref BGAPIX_TypeArrayBYTE address)
        {
            address.array = Bytes(s.Values);
            address.length = address.array.Length;
        }

        /// <summary>Switches an address feature on or off with its four address bytes.</summary>
        int SwitchAddress(string key, bool enable, byte[] address, [global::System.Runtime.CompilerServices.CallerMemberName] string call = null)
        {
            int r = Writable(key);
            if (r == SUCCESS && (address == null || address.Length != 4)) r = (int)BGAPI_RetCode.INVALIDPARAMETER;
            if (r == SUCCESS)
            {
                Device[key].Values = Ints(address);
                Device[key].Enabled = enable;
            }
            return Done(r, 1, call);
        }

        static int[] Ints(byte[] bytes)
        {
            int[] a = new int[global::System.Math.Min(bytes.Length, 4)];
            for (int i = 0; i < a.Length; i++) a[i] = bytes[i];
            return a;
        }

        // Image format, readout and acquisition

        public int getPartialScan(ref BGAPI_FeatureState state, ref BGAPIX_TypeROI roi) { return Read("PartialScan", ref state, ref roi); }

        public int setPartialScan(bool enable, int left, int top, int right, int bottom)
        {
            int r = Writable("PartialScan");
            if (r == SUCCESS && !OnSensor(left, top, right, bottom))
                r = (int)BGAPI_RetCode.OUTOFRANGE;
            if (r == SUCCESS)
            {
                Device["PartialScan"].Values = new int[] { left, top, right, bottom };
                Device["PartialScan"].Enabled = enable;
            }
            return Done(r, 1, "setPartialScan");
        }

        public int getReadout(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT modes) { return Read("Readout", ref state, ref modes); }
        public int setReadout(BGAPI_Readout mode) { return Write("Readout", (int)mode); }
        public int getShutter(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT modes) { return Read("Shutter", ref state, ref modes); }
        public int setShutter(BGAPI_Shutter mode) { return Write("Shutter", (int)mode); }
        public int getSensorDigitizationTaps(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT taps) { return Read("SensorDigitizationTaps", ref state, ref taps); }
        public int setSensorDigitizationTaps(BGAPI_SensorDigitizationTaps taps) { return Write("SensorDigitizationTaps", (int)taps); }
        public int getFlipType(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT types) { return Read("FlipType", ref state, ref types); }
        public int setFlipType(BGAPI_FlipType type) { return Write("FlipType", (int)type); }
        public int getImageFormat(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT formats) { return Read("ImageFormat", ref state, ref formats); }
        public int setImageFormat(int format) { return Write("ImageFormat", format); }
        public int getPixelFormat(int format, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT pixelFormats) { return Read(Key("PixelFormat", format), ref state, ref pixelFormats); }

        /// <summary>Sets the pixel format of the current image format.</summary>
        public int setPixelFormat(int pixelFormat)
        {
            return Write(OfCurrentFormat("PixelFormat"), pixelFormat);
        }

        /// <summary>The key of a feature kept per image format, for the current image format.</summary>
        string OfCurrentFormat(string name)
        {
            return Key(name, Device == null ? 0 : Device["ImageFormat"].Value);
        }

        public int getFramesPerSeconds(int format, ref BGAPI_FeatureState state, ref BGAPIX_TypeListFLOAT rates) { return Read(Key("FramesPerSeconds", format), ref state, ref rates); }

        /// <summary>Sets the frame rate of the current image format.</summary>
        public int setFramesPerSeconds(float rate)
        {
            return Write(OfCurrentFormat("FramesPerSeconds"), rate);
        }

        public int getFramesPerSecondsContinuous(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeFLOAT rate) { return Read("FramesPerSecondsContinuous", ref state, ref rate); }
        public int setFramesPerSecondsContinuous(float rate) { return Write("FramesPerSecondsContinuous", rate); }
        public int getTestPattern(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT patterns) { return Read("TestPattern", ref state, ref patterns); }
        public int setTestPattern(int pattern) { return Write("TestPattern", pattern); }

        /// <summary>The I/O lines with the selected one as current, and the state of all lines as bits.</summary>
        public int getLines(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT lines, ref BGAPIX_TypeINT lineStatus)
        {
            int r = Read("Lines", ref state, ref lines);
            if (r == SUCCESS) lineStatus.current = (int)Device["LineStatus"].Value;
            return r;
        }

        /// <summary>Selects a line and sets its state.</summary>
        public int setLines(int line, bool high)
        {
            int r = Writable("Lines");
            if (r == SUCCESS && IndexOf(Device["Lines"], line) < 0) r = (int)BGAPI_RetCode.OUTOFRANGE;
            if (r == SUCCESS)
            {
                int bits = (int)Device["LineStatus"].Value;
                Device["Lines"].Value = line;
                Device["LineStatus"].Value = high ? bits | (1 << line) : bits & ~(1 << line);
            }
            return Done(r, 1, "setLines");
        }

        public int getTemperatureSensors(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT temperatures)
        {
            int r = Read("TemperatureSensors", ref state);
            if (r != SUCCESS) return r;
            // The temperatures are computed from the cooler and acquisition state in this stub
            // rather than measured, unlike a real camera's sensors. For example, with the cooler
            // on while acquiring, the readings are 25 + 5 = 30 and 40 + 5 = 45; with the cooler
            // off and no acquisition, they are 45 and 40.
            int sensor = Device["Cooler"].Enabled ? 25 : 45;
            int heat = Device.Acquiring ? 5 : 0;
            temperatures.array = new int[] { sensor + heat, 40 + heat };
            temperatures.length = 2;
            return r;
        }

        /// <summary>The time since the camera started, in ticks of 1 MHz (high and low word), and the tick frequency (high and low word).</summary>
        public int getTimeStamp(ref BGAPI_FeatureState state, ref BGAPIX_TypeINT high, ref BGAPIX_TypeINT low, ref BGAPIX_TypeINT frequencyHigh, ref BGAPIX_TypeINT frequencyLow)
        {
            int r = Read("TimeStamp", ref state);
            if (r != SUCCESS) return r;
            long ticks = Device.Clock.Elapsed.Ticks / 10;
            high.current = (int)(ticks >> 32);
            low.current = (int)(ticks & 0xFFFFFFFF);
            frequencyHigh.current = 0;
            frequencyLow.current = 1000000;
            return r;
        }

        // User sets and factory settings

        public int getUserSet(ref BGAPI_FeatureState state, ref BGAPIX_TypeArrayINT sets) { return Read("UserSet", ref state, ref sets); }
        public int getUserSetDefault(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT sets) { return Read("UserSetDefault", ref state, ref sets); }
        public int setUserSetAsDefault(BGAPI_UserSet set) { return Write("UserSetDefault", (int)set); }

        /// <summary>Loads a user set: the camera's values become those stored in it.</summary>
        public int setUserSet(BGAPI_UserSet set)
        {
            int r = Writable("UserSet");
            if (r == SUCCESS) Device.Restore(Device.UserSets[set]);
            return Done(r, 1, "setUserSet");
        }

        /// <summary>Stores the camera's current values in a user set; the factory settings can't be overwritten.</summary>
        public int doUserSetStore(BGAPI_UserSet set)
        {
            int r = Writable("UserSet");
            if (r == SUCCESS && set == BGAPI_UserSet.BGAPI_USERSET_FACTORYSETTINGS) r = (int)BGAPI_RetCode.INVALIDPARAMETER;
            if (r == SUCCESS) Device.UserSets[set] = Device.Snapshot();
            return Done(r, 1, "doUserSetStore");
        }

        public int getFactorySettings(ref BGAPI_FeatureState state) { return Read("FactorySettings", ref state); }

        public int doFactorySettings()
        {
            int r = Writable("FactorySettings");
            if (r == SUCCESS) Device.Restore(Device.UserSets[BGAPI_UserSet.BGAPI_USERSET_FACTORYSETTINGS]);
            return Done(r, 1, "doFactorySettings");
        }
    }
}
