/*
 * Reads the reagent station rack file name from the instrument's configuration and publishes it
 * through ReagentRackName. Connect only stores the address and creates a command runner.
 * SetupAfterConnect then runs the config query on that runner and marks the handler online, so
 * Connect must come first. A failed query adds an initialization error instead of throwing, while
 * an aborted one is dropped. Disconnect and Dispose release the runner.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.InstrumentManagement.Properties;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class RackHandler : IInstrumentModuleHandler
    {
        #region fields

        private InstrumentRun _runner;

        #endregion

        #region props

        public ISettableValue<string> ReagentRackName { get; private set; }

        public IPipelineStage<RackConfiguration> Configuration { get; private set; }


        private InstrumentAddress Address { get; set; }

        private IRack CurrentReagentStation { get; set; }



        #endregion

        #region construction

        /// <summary>
        /// Both arguments are required, and a null one throws ArgumentNullException naming it.
        /// </summary>
        internal RackHandler(ISettableValue<string> reagentRackName,
            IPipelineStage<RackConfiguration> configuration)
        {
            if (reagentRackName == null) throw new ArgumentNullException("reagentRackName");
            if (configuration == null) throw new ArgumentNullException("configuration");
            ReagentRackName = reagentRackName; 
            Configuration = configuration;
        }

        #endregion

        #region IInstrumentModuleHandler implementation

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        /// <summary>
        /// The interface members are implemented explicitly and forward to private methods, so
        /// callers reach them only through IInstrumentModuleHandler.
        /// </summary>
        void IInstrumentModuleHandler.Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            Connect(address, connectionInitializationErrors);
        }

        /// <summary>
        /// IsOnline becomes true even when the rack file query failed or was aborted. A failure
        /// shows up only in connectionInitializationErrors.
        /// </summary>
        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager,
            List<IInitializationError> connectionInitializationErrors)
        {
            FetchReagentStationFromInstrument(connectionInitializationErrors);
            IsOnline = true;
        }

        void IInstrumentModuleHandler.Disconnect()
        {
            Disconnect();
        }

        bool IInstrumentModuleHandler.Abort()
        {
            return Abort();
        }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public bool IsOnline { get; private set; }

        #endregion

        #region other public members

        /// <summary>
        /// Parses the rack definition file again on every call, and returns null while no reagent
        /// station is set.
        /// </summary>
        internal Rack GetInstrumentReagentStation()
        {
            if (CurrentReagentStation != null)
            {
                return new Rack(RackDefinitionParser.FromFile(CurrentReagentStation.FileName));
            }
            return null;
        }

        #endregion
        #region private members

        /// <summary>
        /// The trailing space separates command from key, giving "config [pos]RackSFile".
        /// </summary>
        private const string ConfigCommand = "config ";

        /// <summary>
        /// Timeout in milliseconds for the config query, that is 60 seconds.
        /// </summary>
        private const int CommandTimeout = 60000;

        private const string ReagentStationRackFile = "[pos]RackSFile";
        private const string IfcType = "[Ifc]IfcType";


        private void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            
            Address = address;
            _runner = new InstrumentRun(address); 
        }

        /// <summary>
        /// Nulling _runner after disposing it keeps a later Dispose from disposing it a second
        /// time.
        /// </summary>
        private void Disconnect()
        {
            if (_runner != null)
            {
                _runner.Dispose();
                _runner = null;
            }
            IsOnline = false;
        }

        private bool Abort()
        {
            return true;
        }

        void FetchReagentStationFromInstrument(List<IInitializationError> connectionInitializationErrors)
        {
            ExitCode exitCode;
            string output;
            // On failure the exit code decides the outcome. An abort returns silently. Any other
            // failure is recorded as an initialization error carrying the exit code text.
            if (!_runner.TryRunCommand(ConfigCommand + ReagentStationRackFile, CommandTimeout, out exitCode, out output))
            {
                if (exitCode.IsAborted)
                {
                    return;
                }
                connectionInitializationErrors.Add(CreateFormattedError(Resources.FailedToFecthInstrumentReagentStation, exitCode.ToString()));
                return;
            }
            string instrumentRackFile;
            // The lookup key is "[pos]RackSFile=", matching a key=value item in the command
            // output. The extracted name is then pushed into ReagentRackName.
            InstrumentHelper.GetInstrumentOutputItem(output,ReagentStationRackFile + "=", out instrumentRackFile);
            ReagentRackName.SetValue(instrumentRackFile);
        }

        /// <summary>
        /// Formats the message with the current culture and always marks it with Error severity.
        /// </summary>
        static InitializationError CreateFormattedError(string formatString, params object[] formatParameters)
        {
            return new InitializationError(string.Format(CultureInfo.CurrentCulture, formatString, formatParameters),
                                           InitializationErrorSeverity.Error);
        }

        #endregion

        #region IDisposable implementation

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer calls Dispose(false), which only sets the flag. The runner is released
        /// only by an explicit Dispose or by Disconnect.
        /// </summary>
        ~RackHandler()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_runner != null) _runner.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
