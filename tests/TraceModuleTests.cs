/*
 * Checks the exact lines that TraceModule calls write for three installers. The constructor of
 * each test instance adds a listener over a new StringWriter, and Dispose removes it, so Records
 * returns only the lines written during that test. Expected caller text comes from At(), and a
 * call given null in place of tc expects a record with no caller part.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// Trace.Listeners is shared by the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obrotro.Diagnostics.Tracing.Tests
{
    [TraceModule("Orders")]
    public class OrdersInstaller : TraceModuleInstaller { }

    /// <summary>
    /// Uses the two-string form of the attribute; the records are still expected under the plain
    /// name "Billing".
    /// </summary>
    [TraceModule("Billing", "5b0c3f4e-8a1d-4e2b-9c7f-1d2e3f4a5b6c")]
    public class BillingInstaller : TraceModuleInstaller { }

    /// <summary>
    /// Uses the three-string form; as with Billing, only the name appears in the records.
    /// </summary>
    [TraceModule("Shipping", "5b0c3f4e-8a1d-4e2b-9c7f-1d2e3f4a5b6d", "5b0c3f4e-8a1d-4e2b-9c7f-1d2e3f4a5b6e")]
    public class ShippingInstaller : TraceModuleInstaller { }

    /// <summary>
    /// Each test reads the records that a listener over a StringWriter receives while it runs.
    /// </summary>
    public class TraceModuleTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty writer.
        /// </summary>
        private readonly StringWriter _writer = new StringWriter();
        private readonly TextWriterTraceListener _listener;

        public TraceModuleTests()
        {
            _listener = new TextWriterTraceListener(_writer);
            Trace.Listeners.Add(_listener);
        }

        public void Dispose()
        {
            // Trace.Listeners is shared by the whole process, so without this removal an earlier
            // test's writer would go on collecting the records of later tests.
            Trace.Listeners.Remove(_listener);
        }

        private string[] Records()
        {
            // Each record ends with a newline, so "a" + NewLine + "b" + NewLine splits into "a",
            // "b" and an empty piece; RemoveEmptyEntries drops that empty piece, leaving two
            // entries.
            return _writer.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The caller details of a new TC() written on the same line.
        /// </summary>
        private static string At(
            [CallerLineNumber] int line = 0,
            [CallerMemberName] string method = "",
            [CallerFilePath] string file = "")
        {
            // Gives the same "method (file:line)" text that the module puts after the kind; the
            // expected strings supply the space before it.
            return $"{method} ({file}:{line})";
        }

        [Fact]
        public void EachInstallerWritesUnderItsOwnModule()
        {
            TraceModule<OrdersInstaller>.TraceInformation(null, "placed");
            TraceModule<BillingInstaller>.TraceInformation(null, "charged");
            TraceModule<ShippingInstaller>.TraceInformation(null, "sent");

            // Records come back in call order, each headed by its installer's attribute name.
            Assert.Equal(new[] { "Orders Info: placed", "Billing Info: charged", "Shipping Info: sent" }, Records());
        }

        [Fact]
        public void StandardRecordsCarryKindCallerAndText()
        {
            var tc = new TC(); var at = At();
            TraceModule<OrdersInstaller>.TraceError(tc, "payment {0} refused", 17);
            // The expected kind "All Normal" is the category and the severity joined by a space,
            // and TraceVerbose below gives "Debug Verbose".
            TraceModule<OrdersInstaller>.TraceWarning(tc, "stock of {0} is low", "tea");
            // No args are passed, so the text is written unchanged; string.Format would reject
            // "{written}" with a FormatException. The {{written}} in the expected string is the
            // literal "{written}".
            TraceModule<OrdersInstaller>.TraceInformation(tc, "kept as {written}");
            TraceModule<OrdersInstaller>.TraceVerbose(null, "basket holds {0} items", 3);

            Assert.Equal(new[]
            {
                $"Orders Error {at}: payment 17 refused",
                $"Orders All Normal {at}: stock of tea is low",
                $"Orders Info {at}: kept as {{written}}",
                "Orders Debug Verbose: basket holds 3 items",
            }, Records());
        }

        [Fact]
        public void EntryExitWritesEnterThenExitOnce()
        {
            var tc = new TC(); var at = At();
            // Kept in a variable so that it can be disposed a second time after the using block.
            var tracker = TraceModule<OrdersInstaller>.TraceEntryExit(tc);
            using (tracker)
            {
                TraceModule<OrdersInstaller>.TraceInformation(null, "inside");
            }
            // The expected list holds one Exit record, so this repeated Dispose must write
            // nothing.
            tracker.Dispose();

            Assert.Equal(new[]
            {
                $"Orders EntryExit {at}: {nameof(EntryExitWritesEnterThenExitOnce)} Enter",
                "Orders Info: inside",
                $"Orders EntryExit {at}: {nameof(EntryExitWritesEnterThenExitOnce)} Exit",
            }, Records());
            // The test expects a null argument to be refused with an ArgumentNullException, so no
            // Enter record is written for it.
            Assert.Throws<ArgumentNullException>(() => TraceModule<OrdersInstaller>.TraceEntryExit(null));
        }

        [Fact]
        public void AlwaysOnCriticalRecords()
        {
            var tc = new TC(); var at = At();
            // A format with an argument is filled in: 2 gives "disk 2 full".
            TraceModule<OrdersInstaller>.AoTraceCriticalError(tc, "disk {0} full", 2);
            TraceModule<OrdersInstaller>.AoTraceCriticalStartEnd(tc, "checkout started");
            TraceModule<OrdersInstaller>.AoTraceCriticalFailure(tc, "store {0} down", "east");
            TraceModule<OrdersInstaller>.AoTraceCriticalInfo(tc, "cache warm");

            Assert.Equal(new[]
            {
                $"Orders AO Critical Error {at}: disk 2 full",
                $"Orders AO Critical StartEnd {at}: checkout started",
                $"Orders AO Critical Failure {at}: store east down",
                $"Orders AO Critical Info {at}: cache warm",
            }, Records());
        }

        [Fact]
        public void AlwaysOnDebugAndImportantRecords()
        {
            var tc = new TC(); var at = At();
            TraceModule<OrdersInstaller>.AoTraceDebugWarning(tc, "slow {0}", "query");
            TraceModule<OrdersInstaller>.AoTraceDebugStartEnd(tc, "import");
            TraceModule<OrdersInstaller>.AoTraceDebugInfo(tc, "{0} rows", 9);
            TraceModule<OrdersInstaller>.AoTraceImportantInfo(tc, "queue empty");
            TraceModule<OrdersInstaller>.AoTraceImportantWarning(tc, "retry {0}", 1);
            TraceModule<OrdersInstaller>.AoTraceImportantError(tc, "lost connection");
            TraceModule<OrdersInstaller>.AoTraceImportantStartEnd(tc, "batch {0}", 4);

            Assert.Equal(new[]
            {
                $"Orders AO Debug Warning {at}: slow query",
                $"Orders AO Debug StartEnd {at}: import",
                $"Orders AO Debug Info {at}: 9 rows",
                $"Orders AO Important Info {at}: queue empty",
                $"Orders AO Important Warning {at}: retry 1",
                $"Orders AO Important Error {at}: lost connection",
                $"Orders AO Important StartEnd {at}: batch 4",
            }, Records());
        }

        [Fact]
        public void AlwaysOnSupportRecordsThroughAnInstance()
        {
            // These four support calls are made on an instance, unlike the static calls in the
            // other tests.
            var module = new TraceModule<OrdersInstaller>();
            var tc = new TC(); var at = At();
            module.AoTraceSupportInfo(tc, "user {0} signed in", "ann");
            module.AoTraceSupportWarning(tc, "quota near");
            module.AoTraceSupportError(tc, "refund {0} failed", 8);
            module.AoTraceSupportFatal(tc, "ledger unreadable");

            Assert.Equal(new[]
            {
                $"Orders AO Support Info {at}: user ann signed in",
                $"Orders AO Support Warning {at}: quota near",
                $"Orders AO Support Error {at}: refund 8 failed",
                $"Orders AO Support Fatal {at}: ledger unreadable",
            }, Records());
        }

        [Fact]
        public void MultiTraceWritesBothStreamsWithOneCaller()
        {
            var tc = new TC(); var at = At();
            TraceModule<OrdersInstaller>.MultiTraceInfo(tc, "order {0} placed", 5);
            TraceModule<OrdersInstaller>.MultiTraceError(tc, "shipping failed");

            // Each MultiTrace call gives two records with the same text and caller, the standard
            // one first. Info is paired with AO Critical Info, and Error with AO Critical Error.
            Assert.Equal(new[]
            {
                $"Orders Info {at}: order 5 placed",
                $"Orders AO Critical Info {at}: order 5 placed",
                $"Orders Error {at}: shipping failed",
                $"Orders AO Critical Error {at}: shipping failed",
            }, Records());
        }
    }
}
