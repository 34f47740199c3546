// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: the entry point, the system (one Camera Link system with two simulated cameras on its
// bus) and the image buffers.
using System.Collections.Generic;

namespace BGAPI
{
    public static class EntryPoint
    {
        /// <summary>The simulated bus: the cameras keep their state while the program runs.</summary>
        internal static readonly SimulatedCamera[] Bus = new SimulatedCamera[]
        {
            new SimulatedCamera("CL-Sim 1280C", "SIM00001", true, true),
            new SimulatedCamera("CL-Sim 1280M", "SIM00002", false, false)
        };

        static readonly System[] systems = new System[1];

        public static int countSystems(ref int count)
        {
            count = systems.Length;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        /// <summary>Hands out the system; a system that exists already is handed out again with 2.</summary>
        public static int createSystem(int index, ref System system)
        {
            if (index < 0 || index >= systems.Length)
                return (int)BGAPI_RetCode.INVALIDPARAMETER;
            if (systems[index] != null)
            {
                system = systems[index];
                return (int)BGAPI_RetCode.ALREADYDONE;
            }
            system = systems[index] = new System(index);
            return (int)BGAPI_RetCode.SUCCESS;
        }

        internal static void Released(System system)
        {
            systems[system.index] = null;
        }

        public static int createImage(ref Image image)
        {
            image = new Image();
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public static int releaseImage(ref Image image)
        {
            if (image == null || image.released)
                return (int)BGAPI_RetCode.INVALIDPARAMETER;
            image.released = true;
            return (int)BGAPI_RetCode.SUCCESS;
        }
    }

    public class System
    {
        internal readonly int index;
        internal readonly List<TraceObject> traces = new List<TraceObject>();
        readonly List<Camera> cameras = new List<Camera>();
        bool opened, released;

        internal System(int index)
        {
            this.index = index;
        }

        int Done(int result, int level, [global::System.Runtime.CompilerServices.CallerMemberName] string call = null)
        {
            TraceObject.Emit(traces, traces, "System " + index, call, result, level);
            return result;
        }

        public int getDeviceInformation(ref BGAPI_FeatureState state, ref BGAPIX_SystemInfo info)
        {
            state.bIsImpl = state.bIsAvail = state.bIsEnabled = true;
            state.bIsLock = false;
            info.type = BGAPIX_DeviceType.CustomInterfaceDevice;
            return Done((int)BGAPI_RetCode.SUCCESS, 2);
        }

        public int open()
        {
            if (released) return Done((int)BGAPI_RetCode.NOTOPEN, 1);
            if (opened) return Done((int)BGAPI_RetCode.ALREADYDONE, 1);
            opened = true;
            return Done((int)BGAPI_RetCode.SUCCESS, 1);
        }

        public int countCameras(ref int count)
        {
            if (!opened || released) return Done((int)BGAPI_RetCode.NOTOPEN, 2);
            count = EntryPoint.Bus.Length;
            return Done((int)BGAPI_RetCode.SUCCESS, 2);
        }

        /// <summary>Sets up the camera object it is handed (a new one when handed null) for the camera at index.</summary>
        public int createCamera(int cameraIndex, ref Camera camera)
        {
            if (!opened || released) return Done((int)BGAPI_RetCode.NOTOPEN, 1);
            if (cameraIndex < 0 || cameraIndex >= EntryPoint.Bus.Length) return Done((int)BGAPI_RetCode.INVALIDPARAMETER, 1);
            if (camera == null) camera = new Camera();
            camera.Attach(this, EntryPoint.Bus[cameraIndex]);
            cameras.Add(camera);
            return Done((int)BGAPI_RetCode.SUCCESS, 1);
        }

        public int releaseCamera(ref Camera camera)
        {
            if (camera == null || !camera.Attached) return Done((int)BGAPI_RetCode.INVALIDPARAMETER, 1);
            camera.Detach();
            cameras.Remove(camera);
            return Done((int)BGAPI_RetCode.SUCCESS, 1);
        }

        /// <summary>Releases the system and the cameras it still holds.</summary>
        public int release()
        {
            if (released) return Done((int)BGAPI_RetCode.NOTOPEN, 1);
            foreach (Camera camera in cameras)
                if (camera.Attached) camera.Detach();
            int result = Done((int)BGAPI_RetCode.SUCCESS, 1);
            released = true;
            EntryPoint.Released(this);
            return result;
        }

        public int createTraceObject(ref TraceObject trace)
        {
            trace = new TraceObject();
            traces.Add(trace);
            return Done((int)BGAPI_RetCode.SUCCESS, 1);
        }
    }

    /// <summary>An image buffer handed to a camera.</summary>
    public class Image
    {
        internal bool released;

        /// <summary>The pixel formats an image of the given source format converts into: mono sources
        /// into mono 8 and the 8-bit colour formats, colour sources into the 8-bit colour formats.</summary>
        public int getDestinationPixelFormat(int sourcePixelFormat, ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT list)
        {
            int colour = (sourcePixelFormat >> 24) & 0x7F;
            if (colour != 1 && colour != 2)
                return (int)BGAPI_RetCode.INVALIDPARAMETER;
            list.array = colour == 1
                ? new int[] { 0x01080001, 0x02180014, 0x02180015, 0x02200016 }
                : new int[] { 0x02180014, 0x02180015, 0x02200016, 0x02200017 };
            list.length = list.array.Length;
            list.current = 0;
            state.bIsImpl = state.bIsAvail = state.bIsEnabled = true;
            state.bIsLock = false;
            return (int)BGAPI_RetCode.SUCCESS;
        }
    }
}
