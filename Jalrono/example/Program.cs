using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Jalrono.ApiLF;
using Jalrono.Camera.NET;
using Jalrono.Camera.TypeK.NET;
using Jalrono.NET;

namespace Jalrono.Example {

    /// <summary>
    /// Lists the TypeK driver's connectors and calls one connector's native delegate with native
    /// strings, as the native layer would.
    /// </summary>
    public static class Program {

        public static unsafe void Main() {
            DeviceDriver xDriver = new DeviceDriver();
            xDriver.Initialize();

            List<IDeviceConnector> pxConnectors = xDriver.GetDeviceConnectors();
            foreach (IDeviceConnector xConnector in pxConnectors) {
                Console.WriteLine("Connector " + xConnector.ConnectorName + ", type " + xConnector.Type);
                xConnector.StatusMessage += OnStatusMessage;
            }

            // The native layer is handed the holder; here we reach it by reflection
            NativeDelegateHolder xHolder = GetNativeDelegate(pxConnectors[0]);
            IntPtr pSourceName = Marshal.StringToHGlobalAnsi("camera0");
            IntPtr pMessage = Marshal.StringToHGlobalAnsi("device found");
            try {
                xHolder.Delegate(EStatusSource.ID.CONNECTOR, EStatusMessage.ID.INFO,
                                 (sbyte*)pSourceName, (sbyte*)pMessage, 1, null);
            } finally {
                Marshal.FreeHGlobal(pSourceName);
                Marshal.FreeHGlobal(pMessage);
            }

            xDriver.ReleaseDriver();
        }

        /// <summary>
        /// Return the connector's m_xNativeDelegate, declared in one of its base classes.
        /// </summary>
        private static NativeDelegateHolder GetNativeDelegate(IDeviceConnector xConnector) {
            for (Type xType = xConnector.GetType(); xType != null; xType = xType.BaseType) {
                FieldInfo xField = xType.GetField("m_xNativeDelegate", BindingFlags.NonPublic | BindingFlags.Instance);
                if (xField != null) {
                    return (NativeDelegateHolder)xField.GetValue(xConnector);
                }
            }
            return null;
        }

        private static void OnStatusMessage(EStatusSource.ID eSource, EStatusMessage.ID eMsg,
                                            string sourceName, string message, int value) {
            Console.WriteLine("Status " + eSource + " " + eMsg + " from " + sourceName + ": " + message + " (" + value + ")");
        }
    }
}
