/*
 * TC records the call site's line number, member name and file path through compiler-filled
 * optional parameters. TraceExtensions.WithContext hands those values to Trace.WithCallerInfo, and
 * a null context returns the trace unchanged.
 */
using System.Runtime.CompilerServices;

namespace Obrotro.Diagnostics.Tracing
{
    public class TC
    {
        /// <summary>
        /// Callers write new TC() with no arguments so the compiler stamps the location of that
        /// expression; explicit arguments replace the stamped values.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TC(
            [CallerLineNumber] int line = 0,
            [CallerMemberName] string method = "",
            [CallerFilePath] string file = "")
        {
            Line = line;
            Method = method;
            File = file;
        }

        public int Line { get; private set; }
        public string Method { get; private set; }
        public string File { get; private set; }

    }
    internal static class TraceExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Xaxd.Cdf.Net.Trace WithContext(this Xaxd.Cdf.Net.Trace trace, TC traceContext)
        {
            if (traceContext == null)
                return trace;

            return trace.WithCallerInfo(traceContext.Method, traceContext.File, traceContext.Line);
        }
    }
}
