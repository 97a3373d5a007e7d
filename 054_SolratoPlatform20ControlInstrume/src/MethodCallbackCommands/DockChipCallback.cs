/*
 * Handles the "DockChip" callback. It takes a file path plus an optional id and system, missing
 * ones becoming empty strings. It then hands them with the run to the ChipHandler resolved from
 * the module handler manager. A handler result other than None is passed back to the instrument as
 * the second error value under 65100.
 */
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class DockChipCallback : MethodCallbackBase
    {
        private readonly ModuleHandlerManager _moduleHandlerManager;

        public DockChipCallback(ModuleHandlerManager moduleHandlerManager)
        {
            _moduleHandlerManager = moduleHandlerManager;
        }

        public override MethodCallbackBase CreateInstance()
        {
            return new DockChipCallback(_moduleHandlerManager);
        }

        public override void Start(IInstrumentCallback callback, IRunService runService, Run runData,
            IMethodCallbackEventRaiser eventRaiser)
        {
            // CALLBACK "DockChip" $filePath [$ifcId [$ifcSystem]]
            var argCount = callback.Arguments.Count;
            // Zero arguments, or four and more, end with 65100/16.
            if (argCount < 1 || argCount > 3)
            {
                callback.ExitCommand(65100, 16);
                return;
            }

            var filePath = callback.Arguments[0];
            // With two arguments, for example, ifcId is the second one and ifcSystem is "".
            var ifcId = argCount > 1 ? callback.Arguments[1] : "";
            var ifcSystem = argCount > 2 ? callback.Arguments[2] : "";

            var exitCode = _moduleHandlerManager.GetModuleHandler<ChipHandler>()
              .DockChipFromMethod(runService, runData, filePath, ifcId, ifcSystem);
            if(exitCode != InstrumentManagerExitCode.None)
            {
                // The exit code enum is cast directly to uint and forwarded unchanged.
                callback.ExitCommand(65100, (uint)exitCode);
                return;
            }
            callback.ExitCommand();
        }
    }
}
