using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.InstrumentManagement;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Viking.Pipeline;
using Xunit;
using static Solrato.Tests.TestHelpers;

namespace Solrato.Tests.InstrumentManagement
{
    public class ConnectionErrorTests
    {
        /// <summary>
        /// Connecting verifies the instrument's type (its init.seq output) against the shipped
        /// allowed types; another type fails verification with an initialization error naming both.
        /// No event handler is attached: the instrument raises its events through
        /// Dispatcher.BeginInvoke, which Mono does not implement.
        /// It runs on its own thread: the instrument queues its state changes on the dispatcher of
        /// the thread that created it, and a later test pumping the same thread's dispatcher would
        /// run them.
        /// </summary>
        [Fact]
        public void ConnectingToAnInstrumentOfAnotherTypeReportsTheWrongTypeError()
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { ConnectToAnInstrumentOfAnotherType(); }
                catch (Exception e) { failure = e; }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private static void ConnectToAnInstrumentOfAnotherType()
        {
            var output = Path.GetDirectoryName(typeof(ConnectionErrorTests).Assembly.Location);
            using (var firmware = new FirmwareProcess("Echo InstrumentType=Solrato9Z"))
            {
                var agnostic = ConfigurationLoader.ReadAgnosticConfigurationFromFile(Path.Combine(output, "Control.InstrumentManagement.dll.config"));
                var instrument = new Instrument(null, new SoftwareVersion("Test", new VersionNumberWithBuild(1, 0, 0, 0)), null, null,
                    new ModuleHandlerManager(), new InstrumentCommunicationFactory(), new WaitForTemperature(), new WaitForTemperature(),
                    ((FullSystemConfiguration)null).AsPipelineConstant(), agnostic.AsPipelineConstant(), new InstrumentPipelineOutputs(),
                    new InstrumentConnectionMasterSwitch(), null);

                instrument.Connect(firmware.Address.ToString());

                Assert.True(RunDispatcherUntil(() => instrument.InitializationErrors.Any(), 30000));
                Assert.Equal("Wrong instrument type Solrato9Z. Allowed instrument types: Solrato8K, Solrato8K+, UNOBase, UNOMedium, UNOPlus, Solrato1K, Solrato1K+, Solrato1S+.",
                    instrument.InitializationErrors.Single().Message);
                instrument.Disconnect();
            }
        }
    }
}
