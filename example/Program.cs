/*
 * Sends one record of each kind of call through the Orders module, so running the program prints
 * those records. The console listener is added before any call, because a record reaches only the
 * listeners registered in System.Diagnostics.Trace.Listeners when it is written.
 */
using System.Diagnostics;

namespace Obrotro.Diagnostics.Tracing.Example
{
    /// <summary>
    /// The example's module: its records are named "Orders".
    /// </summary>
    [TraceModule("Orders")]
    public class OrdersInstaller : TraceModuleInstaller { }

    /// <summary>
    /// Makes one call of each job; a console listener prints the records.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            System.Diagnostics.Trace.Listeners.Add(new ConsoleTraceListener());

            TraceModule<OrdersInstaller>.TraceError(new TC(), "payment {0} refused", 17);
            TraceModule<OrdersInstaller>.TraceWarning(new TC(), "stock is low");
            TraceModule<OrdersInstaller>.TraceInformation(new TC(), "order placed");
            TraceModule<OrdersInstaller>.TraceVerbose(new TC(), "basket holds {0} items", 3);
            // The using block disposes the entry-exit object at its end, so the two records inside
            // fall between its Enter and Exit records.
            using (TraceModule<OrdersInstaller>.TraceEntryExit(new TC()))
            {
                TraceModule<OrdersInstaller>.AoTraceCriticalStartEnd(new TC(), "checkout started");
                TraceModule<OrdersInstaller>.AoTraceImportantWarning(new TC(), "retrying payment");
            }
            // The support calls are instance members, so a module object is created here.
            new TraceModule<OrdersInstaller>().AoTraceSupportInfo(new TC(), "order {0} sent", 42);
            TraceModule<OrdersInstaller>.MultiTraceError(new TC(), "shipping failed");
        }
    }
}
