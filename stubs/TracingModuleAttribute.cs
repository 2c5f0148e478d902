// Stand-in for the maker's tracing library Xaxd.Cdf.Net, which can't be had here: only the members
// that src/ calls, written from those callers.
using System;

namespace Obrotro.Xaxd.Cdf.Net
{
    /// <summary>
    /// Names the tracing module of the type it is put on. The GUIDs are taken and not used by this
    /// stand-in.
    /// </summary>
    public class TracingModuleAttribute : Attribute
    {
        public TracingModuleAttribute(string name)
        {
            Name = name;
        }

        public TracingModuleAttribute(string name, string moduleGuid)
            : this(name)
        {
        }

        public TracingModuleAttribute(string name, string moduleGuid, string alwaysOnGuid)
            : this(name)
        {
        }

        public string Name { get; }
    }
}
