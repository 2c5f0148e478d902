/*
 * An empty type whose subclasses serve as TraceModule's TInstaller argument.
 */
namespace Obrotro.Diagnostics.Tracing
{
    public class TraceModuleInstaller { }
}
