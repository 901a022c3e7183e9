using System;
using System.Diagnostics;
using System.Globalization;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Writes trace messages to <see cref="System.Diagnostics.Trace"/>; the host decides where they go
    /// by its trace listeners. Messages are format strings with arguments (invariant culture).
    /// </summary>
    public static class LantavoTracer
    {
        /// <summary>
        /// string.Format with the invariant culture; without arguments the text is taken as it is.
        /// </summary>
        public static string Format(string format, params object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }

        public static void TraceDebug(string format, params object[] args)
        {
            Trace.WriteLine(Format(format, args), "Debug");
        }

        public static void TraceInfo(string format, params object[] args)
        {
            Trace.TraceInformation(Format(format, args));
        }

        public static void TraceWarning(string format, params object[] args)
        {
            Trace.TraceWarning(Format(format, args));
        }

        public static void TraceError(string format, params object[] args)
        {
            Trace.TraceError(Format(format, args));
        }

        /// <summary>
        /// Traces an exception (type, message and stack trace) as an error.
        /// </summary>
        public static void TraceException(Exception exception)
        {
            Trace.TraceError(exception?.ToString());
        }

        /// <summary>
        /// Traces a state the code assumes can never occur, as an error.
        /// </summary>
        public static void TraceThisCannotHappen(string format, params object[] args)
        {
            Trace.TraceError("This cannot happen: " + Format(format, args));
        }
    }
}
