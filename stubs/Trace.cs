// Stand-in for the maker's tracing library Xaxd.Cdf.Net, which can't be had here: only the members
// that src/ calls, written from those callers. Each record is one line handed on to
// System.Diagnostics.Trace.WriteLine, so any listener set there receives it.
using System;
using System.Reflection;

namespace Obrotro.Xaxd.Cdf.Net
{
    /// <summary>
    /// The tracer of one module. A record reads "module kind: text", or, with caller details,
    /// "module kind method (file:line): text".
    /// </summary>
    public class Trace
    {
        public enum Category { All, Debug }

        public enum SeverityLevel { Normal, Verbose }

        private readonly string _module;
        private readonly string _caller;

        /// <summary>
        /// Named by the [TracingModule] on the installer type, else by the type's own name.
        /// </summary>
        public Trace(Type installerType)
            : this(installerType.GetCustomAttribute<TracingModuleAttribute>()?.Name ?? installerType.Name, "")
        {
        }

        private Trace(string module, string caller)
        {
            _module = module;
            _caller = caller;
        }

        /// <summary>
        /// A tracer of the same module whose records carry these caller details; the tracer it is
        /// called on is left as it is.
        /// </summary>
        public Trace WithCallerInfo(string method, string file, int line)
        {
            return new Trace(_module, " " + method + " (" + file + ":" + line + ")");
        }

        /// <summary>
        /// Formats the text only when args are given; a plain message is written as it is.
        /// </summary>
        private void Write(string kind, string format, object[] args)
        {
            string text = args != null && args.Length > 0 ? string.Format(format, args) : format;
            System.Diagnostics.Trace.WriteLine(_module + " " + kind + _caller + ": " + text);
        }

        public void LogTrace(Category category, SeverityLevel severity, string format, params object[] args)
        {
            Write(category + " " + severity, format, args);
        }

        public void TraceErr(string format, params object[] args)
        {
            Write("Error", format, args);
        }

        public void TraceMsg(string format, params object[] args)
        {
            Write("Info", format, args);
        }

        public void TraceEntryExit(string format, params object[] args)
        {
            Write("EntryExit", format, args);
        }

        public void AOLogCriticalError(string format, params object[] args)
        {
            Write("AO Critical Error", format, args);
        }

        public void AOLogCriticalStartEnd(string format, params object[] args)
        {
            Write("AO Critical StartEnd", format, args);
        }

        public void AOLogCriticalFailure(string format, params object[] args)
        {
            Write("AO Critical Failure", format, args);
        }

        public void AOLogCriticalInfo(string format, params object[] args)
        {
            Write("AO Critical Info", format, args);
        }

        public void AOLogDebugWarning(string format, params object[] args)
        {
            Write("AO Debug Warning", format, args);
        }

        public void AOLogDebugStartEnd(string format, params object[] args)
        {
            Write("AO Debug StartEnd", format, args);
        }

        public void AOLogDebugInfo(string format, params object[] args)
        {
            Write("AO Debug Info", format, args);
        }

        public void AOLogImportantInfo(string format, params object[] args)
        {
            Write("AO Important Info", format, args);
        }

        public void AOLogImportantWarning(string format, params object[] args)
        {
            Write("AO Important Warning", format, args);
        }

        public void AOLogImportantError(string format, params object[] args)
        {
            Write("AO Important Error", format, args);
        }

        public void AOLogImportantStartEnd(string format, params object[] args)
        {
            Write("AO Important StartEnd", format, args);
        }

        public void AOLogSupportInfo(string format, params object[] args)
        {
            Write("AO Support Info", format, args);
        }

        public void AOLogSupportWarning(string format, params object[] args)
        {
            Write("AO Support Warning", format, args);
        }

        public void AOLogSupportError(string format, params object[] args)
        {
            Write("AO Support Error", format, args);
        }

        public void AOLogSupportFatal(string format, params object[] args)
        {
            Write("AO Support Fatal", format, args);
        }
    }
}
