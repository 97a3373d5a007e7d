/*
 * Stores the IFC of the connected instrument when none is stored yet. It takes no arguments and
 * exits with code 23 when IfcHandler already has IFC information. Otherwise it asks the instrument
 * through an Echo command, and a successful echo other than "True" ends without changes. The
 * handler then verifies and adds the IFC, and the instrument service saves when the handler sets
 * the save flag. Each failure exits with its own code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Logging;
using InstrumentCommunication = Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class NewIfcCallback : MethodCallbackBase
    {
        private readonly ICurrentState _currentState;
        private readonly ModuleHandlerManager _moduleHandlerManager;
        private readonly IInstrument _instrument;

        public NewIfcCallback(ICurrentState currentState, ModuleHandlerManager moduleHandlerManager, IInstrument instrument)
        {
            _currentState = currentState;
            _moduleHandlerManager = moduleHandlerManager;
            _instrument = instrument;
        }

        public override MethodCallbackBase CreateInstance()
        {
            return new NewIfcCallback(_currentState, _moduleHandlerManager, _instrument);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void Start(IInstrumentCallback callback, IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {
            // Change ifc of decremental optics
            if (callback.Arguments.Count != 0)
            {
                // Invalid arguments (only {0} for {1})
                callback.ExitCommand(65100, 20);
                return;
            }

            // The IfcHandler both reports any stored IFC information and performs the verify and
            // add step below.
            var moduleHandler = _moduleHandlerManager.GetModuleHandler<IfcHandler>();

            var currentInstrumentInformation = moduleHandler.FetchInstrumentIfcInformation();

            // In case the instrument information is empty, the instrument isn't added yet.
            if (currentInstrumentInformation != null)
            {
                // Do not continue, because ifc is already saved for the connected instrument
                callback.ExitCommand(65100, 23);
                return;
            }

            var currentState = _currentState;
            var ifcHandler = moduleHandler;
            var instrument = _instrument;
            var instrumentService = currentState.InstrumentService;
            var instrumentEntity = instrument.CurrentInstrument;

            var messageId = 10000;
            InstrumentCommunication.ExitCode exitCode = default(InstrumentCommunication.ExitCode);
            string echoResult = null;
            // A separate run is opened to the instrument's address just for the echo and is
            // disposed right after it.
            using (var run = new InstrumentCommunication.InstrumentRun(instrument.Address))
            {
                const string messageCommand = "Echo %E{ChangeIfc}";
                var success = run.TryRunCommand(messageCommand, messageId, out exitCode, out echoResult);

                // Only a successful echo with a value other than "True" stops here; when the
                // command cannot be run, the code goes on to the verify step.
                if (success && !echoResult.Equals("True", StringComparison.OrdinalIgnoreCase))
                {
                    callback.ExitCommand();
                    return;
                }
            }

            // Passed by reference; the handler sets it when the database needs saving.
            var save = false;
            var exitState = ifcHandler.VerifyAndIfNecessaryAddCurrentInstrumentIfc(instrumentService, instrumentEntity, out _, ref save, null);
            if (exitState != InstrumentManagerExitCode.None)
            {
                // Do not continue, because verify and add the ifc in database is failed ({0})
                callback.ExitCommand(65100, (uint)exitState);
                return;
            }

            if (save)
            {
                try
                {
                    instrumentService.Save();
                }
                catch (Exception e)
                {
                    // A failed save is logged and exits with code 22, and no plain exit follows.
                    LogManager.GetLogger<NewIfcCallback>(this).Error(e);
                    // Could not store this update in the software
                    callback.ExitCommand(65100, 22);
                    return;
                }
            }

            callback.ExitCommand();
        }
    }
}
