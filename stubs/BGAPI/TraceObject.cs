// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: trace objects. A trace object with logging enabled writes a line for each call made on
// the system or camera it traces, shaped by its output options, mask and level, to its target.
using System.Collections.Generic;

namespace BGAPI
{
    public class TraceObject
    {
        const int OUTOPT_TIME = 1, OUTOPT_DIFF = 2, OUTOPT_PREFIX = 256, OUTOPT_NEWLINE = 512, OUTOPT_LEVEL = 1024;
        const int MASK_ERROR = 1, MASK_WARNING = 2, MASK_INFO = 4, MASK_LEVEL1 = 16;

        /// <summary>OFF: nothing is traced. GLOBAL: a system's trace objects take the calls of the
        /// system and of its cameras. PER_OBJECT: each object's own trace objects take its calls.</summary>
        static BGAPI_TraceSupport support = BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF;

        bool logging;
        BGAPI_TraceTarget target = BGAPI_TraceTarget.BGAPI_TraceTarget_File;
        string fileName = "";
        int options = OUTOPT_PREFIX | OUTOPT_NEWLINE;
        int mask = MASK_ERROR | MASK_WARNING | MASK_INFO;
        int level;
        object callbackOwner;
        BGAPI_TRACE_CALLBACK callback;
        global::System.DateTime last = global::System.DateTime.Now;

        internal TraceObject() { }

        public int setTraceSupport(BGAPI_TraceSupport traceSupport)
        {
            support = traceSupport;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int enableLogging(bool enable)
        {
            logging = enable;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int setTarget(BGAPI_TraceTarget traceTarget)
        {
            if (traceTarget == BGAPI_TraceTarget.BGAPI_TraceTarget_Callback && callback == null)
                return (int)BGAPI_RetCode.INVALIDPARAMETER;
            target = traceTarget;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int setTraceFileName(string name)
        {
            if (name == null || name.IndexOfAny(global::System.IO.Path.GetInvalidPathChars()) >= 0)
                return (int)BGAPI_RetCode.INVALIDPARAMETER;
            fileName = name;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int setOutputOptions(int outputOptions)
        {
            options = outputOptions;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int setMask(int traceMask)
        {
            mask = traceMask;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int setLevel(int traceLevel)
        {
            level = traceLevel;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        public int registerTraceCallback(object callBackOwner, BGAPI_TRACE_CALLBACK traceCallback)
        {
            if (traceCallback == null)
                return (int)BGAPI_RetCode.INVALIDPARAMETER;
            callbackOwner = callBackOwner;
            callback = traceCallback;
            return (int)BGAPI_RetCode.SUCCESS;
        }

        /// <summary>
        /// Hands one call to the trace objects that take it: the system's under GLOBAL support, the
        /// object's own under PER_OBJECT. callLevel is 1 for calls that change the device, 2 for reads.
        /// </summary>
        internal static void Emit(List<TraceObject> systemTraces, List<TraceObject> ownTraces, string source, string call, int result, int callLevel)
        {
            List<TraceObject> traces = support == BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL ? systemTraces
                : support == BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT ? ownTraces : null;
            if (traces == null) return;
            foreach (TraceObject t in traces.ToArray())
                t.Write(source, call, result, callLevel);
        }

        void Write(string source, string call, int result, int callLevel)
        {
            int severity = result == (int)BGAPI_RetCode.SUCCESS ? MASK_INFO
                : result == (int)BGAPI_RetCode.NOTAVAILABLE || result == (int)BGAPI_RetCode.LOCKED || result == (int)BGAPI_RetCode.ALREADYDONE ? MASK_WARNING
                : MASK_ERROR;
            if (!logging || (mask & severity) == 0) return;
            if (level != 0 && (level & (MASK_LEVEL1 << (callLevel - 1))) == 0) return;

            global::System.DateTime now = global::System.DateTime.Now;
            global::System.Text.StringBuilder line = new global::System.Text.StringBuilder();
            if ((options & OUTOPT_TIME) != 0) line.Append(now.ToString("HH:mm:ss.fff")).Append(' ');
            if ((options & OUTOPT_DIFF) != 0) line.Append('+').Append((int)(now - last).TotalMilliseconds).Append("ms ");
            last = now;
            if ((options & OUTOPT_PREFIX) != 0) line.Append("BGAPI ").Append(source).Append(": ");
            if ((options & OUTOPT_LEVEL) != 0)
                line.Append(severity == MASK_INFO ? "INFO" : severity == MASK_WARNING ? "WARNING" : "ERROR").Append(" L").Append(callLevel).Append(' ');
            line.Append(call).Append(" returns ").Append(result);
            if ((options & OUTOPT_NEWLINE) != 0) line.Append(global::System.Environment.NewLine);

            string text = line.ToString();
            if (target == BGAPI_TraceTarget.BGAPI_TraceTarget_File)
            {
                try
                {
                    if (fileName.Length > 0) global::System.IO.File.AppendAllText(fileName, text);
                }
                catch (global::System.IO.IOException) { }
                catch (global::System.UnauthorizedAccessException) { }
            }
            else if (target == BGAPI_TraceTarget.BGAPI_TraceTarget_Callback)
                callback(callbackOwner, text);
            else
                global::System.Diagnostics.Trace.Write(text);
        }
    }
}
