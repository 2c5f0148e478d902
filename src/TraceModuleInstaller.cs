namespace Obrotro.Diagnostics.Tracing
{
    using Obrotro.Xaxd.Cdf.Net;

    /// <summary>
    /// Empty base type used only as the TInstaller marker, so each subclass gets its own
    /// TraceModule tracer.
    /// </summary>
    public class TraceModuleInstaller { }
}
