/*
 * Checks that the TypeK driver reports its USB GigE and Camera Link connectors in that order and
 * names itself as a native driver. It also checks that a native status call made through the
 * delegate each connector keeps in m_xNativeDelegate reaches managed StatusMessage subscribers,
 * with the enums given by name and the C strings turned into text. A last test disposes a
 * NativeDelegateHolder twice and expects the same handler instance to remain.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Jalrono.ApiLF;
using Jalrono.ApiLF.NET;
using Jalrono.Camera.NET;
using Jalrono.Camera.TypeK.NET;
using Jalrono.NET;
using Xunit;

namespace CLConfigTool.Tests {

    /// <summary>
    /// Tests of the Jalrono TypeK driver, its connectors and the native delegate holder.
    /// </summary>
    public class JalronoTests {

        [Fact]
        public void DeviceDriver_ReturnsUsbGigEAndCamLinkConnectors() {
            DeviceDriver xDriver = new DeviceDriver();
            // The connector list is read only after Initialize.
            xDriver.Initialize();

            List<IDeviceConnector> pxConnectors = xDriver.GetDeviceConnectors();

            Assert.Equal(2, pxConnectors.Count);
            Assert.Equal("USBGIGE", pxConnectors[0].ConnectorName);
            Assert.Equal(EConnectorType.USBGIGE, pxConnectors[0].Type);
            Assert.Equal("CAMLINK", pxConnectors[1].ConnectorName);
            Assert.Equal(EConnectorType.CAMLINK, pxConnectors[1].Type);
            Assert.Equal("TypeK", xDriver.DriverName);
            Assert.Equal(EDriverType.NATIVE, xDriver.DriverType);
            xDriver.ReleaseDriver();
        }

        // Index 0 goes through DeviceConnectorBase, index 1 through DeviceConnectorAltBase.
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public unsafe void NativeStatusMessage_ReachesStatusMessageSubscriber(int iConnector) {
            IDeviceConnector xConnector = new DeviceDriver().GetDeviceConnectors()[iConnector];
            List<string> psReceived = new List<string>();
            xConnector.StatusMessage += (eSource, eMsg, sourceName, message, value) =>
                psReceived.Add(eSource + "|" + eMsg + "|" + sourceName + "|" + message + "|" + value);

            // Both strings go to unmanaged memory as ANSI bytes, so the handler gets the same kind
            // of sbyte* pointers that native code would pass; the finally frees them even if the
            // call or the subscriber throws.
            IntPtr pSourceName = Marshal.StringToHGlobalAnsi("camera0");
            IntPtr pMessage = Marshal.StringToHGlobalAnsi("device found");
            try {
                // Ui.Get walks up the base types, so the private field is found whichever base
                // class of the connector declares it.
                Ui.Get<NativeDelegateHolder>(xConnector, "m_xNativeDelegate").Delegate(EStatusSource.ID.CONNECTOR, EStatusMessage.ID.INFO,
                                                       (sbyte*)pSourceName, (sbyte*)pMessage, 7, null);
            } finally {
                Marshal.FreeHGlobal(pSourceName);
                Marshal.FreeHGlobal(pMessage);
            }

            // The single entry shows the subscriber ran once, and "CONNECTOR|INFO|camera0|device
            // found|7" shows each argument arrived in order, including the integer 7.
            Assert.Equal(new[] { "CONNECTOR|INFO|camera0|device found|7" }, psReceived);
        }

        [Fact]
        public unsafe void NativeDelegateHolder_DisposeTwiceKeepsDelegate() {
            NativeStatusMessageHandler xHandler = (eSource, eMsg, pcSourceName, pcMessage, iValue, pvContext) => { };
            NativeDelegateHolder xHolder = new NativeDelegateHolder(xHandler);

            xHolder.Dispose();
            xHolder.Dispose();

            // Assert.Same requires the very same instance, so the two Dispose calls neither
            // cleared nor replaced the delegate.
            Assert.Same(xHandler, xHolder.Delegate);
        }
    }
}
