/*
 * An attribute that passes a module name, optionally with one or two GUID strings, straight to the
 * matching constructor of Xaxd.Cdf.Net.TracingModuleAttribute, adding no logic.
 */
namespace Obrotro.Diagnostics.Tracing
{
    public class TraceModuleAttribute : Xaxd.Cdf.Net.TracingModuleAttribute
    {
        public TraceModuleAttribute(string ModuleName)
        : base(ModuleName)
        {            
        }

        public TraceModuleAttribute(string ModuleName, string ModuleGuid)
        : base(ModuleName, ModuleGuid)
        {
        }

        public TraceModuleAttribute(string ModuleName, string ModuleGuid, string AlwaysOnGuid)
            : base(ModuleName, ModuleGuid, AlwaysOnGuid)
        {            
        }
    }
}
