/*
 * Every tracing call goes through one static Xaxd.Cdf.Net.Trace, built in the static constructor
 * from typeof(TInstaller), so each installer type gets its own tracer. The logging methods apply
 * the caller's TC with WithContext and then call one Trace method, and each has a plain-message
 * overload and a format-plus-args overload. The Multi methods write the same text to two channels
 * through a single context-applied trace. EntryExitTracker writes an Enter line when it is
 * constructed and an Exit line on its first Dispose, so it is meant to wrap a using block.
 */
using System;
using System.Runtime.CompilerServices;

namespace Obrotro.Diagnostics.Tracing
{
    /// <summary>
    /// Static fields belong to each closed generic type, so TraceModule&lt;A&gt; and
    /// TraceModule&lt;B&gt; hold separate _trace instances; TInstaller must derive from
    /// TraceModuleInstaller.
    /// </summary>
    public class TraceModule<TInstaller> where TInstaller : TraceModuleInstaller
    {
        /// <summary>
        /// Per-module tracing object, created once for each installer type.
        /// </summary>
        private static Xaxd.Cdf.Net.Trace _trace;

        /// <summary>
        /// The runtime runs this at most once per closed type, before any static member is used, so
        /// the methods below read _trace without a null check; if the Trace constructor throws,
        /// later use of the type raises TypeInitializationException.
        /// </summary>
        static TraceModule()
        {
             // Create the singleton tracer on first use
            _trace = new Xaxd.Cdf.Net.Trace(typeof(TInstaller));
        }

         /// <summary>
         /// The recorded location is wherever the caller wrote new TC(), not this method; passing
         /// null logs without caller info.
         /// </summary>
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceError(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).TraceErr(message);
        }


         /// <summary>
         /// Format and args are passed on untouched; this method does no formatting of its own.
         /// </summary>
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceError(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).TraceErr(format, args);
        }



         /// <summary>
         /// A warning is written with LogTrace using Category.All and SeverityLevel.Normal rather
         /// than a separate warning call.
         /// </summary>
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceWarning(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).LogTrace(Xaxd.Cdf.Net.Trace.Category.All,
                Xaxd.Cdf.Net.Trace.SeverityLevel.Normal, message);
        }


         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceWarning(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).LogTrace(Xaxd.Cdf.Net.Trace.Category.All,
                Xaxd.Cdf.Net.Trace.SeverityLevel.Normal, format, args);
        }


         /// <summary>
         /// Information goes to TraceMsg, the same call MultiTraceInfo uses for its first write.
         /// </summary>
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceInformation(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).TraceMsg(message);
        }


         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceInformation(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).TraceMsg(format, args);
        }


         /// <summary>
         /// Verbose output uses Category.Debug with SeverityLevel.Verbose, unlike TraceWarning's
         /// Category.All and Normal.
         /// </summary>
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceVerbose(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).LogTrace(
                Xaxd.Cdf.Net.Trace.Category.Debug, Xaxd.Cdf.Net.Trace.SeverityLevel.Verbose, message);
        }


         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TraceVerbose(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).LogTrace(
                Xaxd.Cdf.Net.Trace.Category.Debug, Xaxd.Cdf.Net.Trace.SeverityLevel.Verbose, format, args);
        }

         /// <summary>
         /// Returns a tracker to put in a using statement so Exit is written when the scope ends;
         /// unlike the logging methods, a null traceContext throws ArgumentNullException here, from
         /// the tracker's constructor.
         /// </summary>
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static EntryExitTracker TraceEntryExit(TC traceContext)
        {
            return new EntryExitTracker(traceContext);
        }

        /// Critical Tracing Methods
        ///
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalError(TC traceContext, string message)
        {
            // The AoTraceCritical group maps one to one onto the tracer's AOLogCritical calls:
            // Error, StartEnd, Failure and Info.
            _trace.WithContext(traceContext).AOLogCriticalError(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalError(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogCriticalError(format, args);
        }

        /// <summary>
        /// StartEnd is one call per message; marking both a start and an end takes two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalStartEnd(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogCriticalStartEnd(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalStartEnd(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogCriticalStartEnd(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalFailure(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogCriticalFailure(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalFailure(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogCriticalFailure(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalInfo(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogCriticalInfo(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceCriticalInfo(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogCriticalInfo(format, args);
        }

        /// <summary>
        /// WithContext runs once and the result is reused, so both entries carry identical caller
        /// info; the regular TraceMsg write comes before the always-on write.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void MultiTraceInfo(TC traceContext, string message)
        {
            var trace = _trace.WithContext(traceContext);

            trace.TraceMsg(message);
            trace.AOLogCriticalInfo(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void MultiTraceInfo(TC traceContext, string format, params object[] args)
        {
            var trace = _trace.WithContext(traceContext);

            trace.TraceMsg(format, args);
            trace.AOLogCriticalInfo(format, args);
        }

        /// <summary>
        /// The error counterpart of MultiTraceInfo: TraceErr first, then AOLogCriticalError, with
        /// the same text and context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void MultiTraceError(TC traceContext, string message)
        {
            var trace = _trace.WithContext(traceContext);

            trace.TraceErr(message);
            trace.AOLogCriticalError(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void MultiTraceError(TC traceContext, string format, params object[] args)
        {
            var trace = _trace.WithContext(traceContext);

            trace.TraceErr(format, args);
            trace.AOLogCriticalError(format, args);
        }

        /// Always-On methods (Debug, Important, Support)
        ///

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceDebugWarning(TC traceContext, string message)
        {
            // The always-on debug group maps onto AOLogDebugWarning, AOLogDebugStartEnd and
            // AOLogDebugInfo.
            _trace.WithContext(traceContext).AOLogDebugWarning(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceDebugWarning(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogDebugWarning(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceDebugStartEnd(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogDebugStartEnd(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceDebugStartEnd(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogDebugStartEnd(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceDebugInfo(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogDebugInfo(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceDebugInfo(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogDebugInfo(format, args);
        }

        /// <summary>
        /// The important group covers Info, Warning, Error and StartEnd, each forwarding to the
        /// matching AOLogImportant call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantInfo(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogImportantInfo(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantInfo(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogImportantInfo(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantWarning(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogImportantWarning(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantWarning(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogImportantWarning(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantError(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogImportantError(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantError(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogImportantError(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantStartEnd(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogImportantStartEnd(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AoTraceImportantStartEnd(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogImportantStartEnd(format, args);
        }

        /// <summary>
        /// The AoTraceSupport methods are instance members, so callers need a
        /// TraceModule&lt;TInstaller&gt; object, yet they still write through the shared static
        /// _trace.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportInfo(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogSupportInfo(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportInfo(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogSupportInfo(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportWarning(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogSupportWarning(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportWarning(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogSupportWarning(format, args);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportError(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogSupportError(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportError(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogSupportError(format, args);
        }

        /// <summary>
        /// Fatal is the last level of the support group and forwards to AOLogSupportFatal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportFatal(TC traceContext, string message)
        {
            _trace.WithContext(traceContext).AOLogSupportFatal(message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AoTraceSupportFatal(TC traceContext, string format, params object[] args)
        {
            _trace.WithContext(traceContext).AOLogSupportFatal(format, args);
        }

        /// <summary>
        /// Being nested in the generic class, the tracker reads the _trace of the same closed
        /// TraceModule&lt;TInstaller&gt; that created it.
        /// </summary>
        public class EntryExitTracker : IDisposable
        {
            /// <summary>
            /// Computed once in the constructor so the Enter and Exit lines carry the same caller
            /// info.
            /// </summary>
            private readonly Xaxd.Cdf.Net.Trace _trackerTrace;
             readonly TC _tc;
            /// <summary>
            /// Once set, later Dispose calls return without writing a second Exit line.
            /// </summary>
            private volatile bool _disposed;

             public EntryExitTracker(TC tc)
            {
                // Rejecting null here means _tc.Method below and in Dispose is never read from a
                // null reference.
                _tc = tc ?? throw new ArgumentNullException(nameof(tc));
                _trackerTrace = _trace.WithContext(_tc);

                // The text is the caller's member name plus " Enter"; for a caller named Load it
                // reads "Load Enter".
                _trackerTrace.TraceEntryExit(_tc.Method + " Enter");
            }

            public void Dispose()
            {
                Dispose(true);
                // Standard dispose pattern: a derived class that adds a finalizer won't have it
                // run after an explicit Dispose.
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// With disposing false, the finalizer path, no Exit line is written, but the tracker
            /// is still marked disposed.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (_disposed)
                    return;

                if (disposing)
                {
                    // For a caller named Load this writes "Load Exit", pairing with the Enter line
                    // from the constructor.
                    _trackerTrace.TraceEntryExit(_tc.Method + " Exit");
                }

                _disposed = true;
            }
        }
    }
}
