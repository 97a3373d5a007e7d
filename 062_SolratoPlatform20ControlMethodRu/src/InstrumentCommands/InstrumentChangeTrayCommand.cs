/*
 * Compiles and runs a tray change. It records which tray is loaded, sets the block's tray-position
 * variable, and either hands the move to the work request manager or includes the underlying
 * change-tray command, followed by rack setup and event-log lines. Compile returns only an echo
 * when the context already has this tray as current. OnRun checks whether the tray is really
 * loaded, moves the hotel if it is enabled, compiles the second phase, runs it on the main link
 * and reloads simulator data. DoWorkFromCallBack is the callback side of the work request.
 */
using System;
using Solrato.InstrumentCommunication;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.RackHandling;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    /// <summary>
    /// Class that implements Changetray command.
    /// </summary>
    internal class InstrumentChangeTrayCommand : InstrumentCommand, IWorkRequest
    {
        /// <summary>
        /// Zero-based index of tray to be loaded.
        /// </summary>
        private readonly int _trayIndex;
        private readonly InstrumentCommand _changeTrayCommand;
        private readonly InstrumentSetupRacksCommand _setupRacksCommand;
        /// <summary>
        /// Null when the first constructor is used; the tray is then looked up in RackManager.Trays
        /// by index.
        /// </summary>
        private readonly MethodRackTray _tray;

        #region Constructors
        public InstrumentChangeTrayCommand(int trayIndex, string mdlLineForTrace,InstrumentCommand changeTrayCommand, InstrumentSetupRacksCommand setupRacksCommand)
            : base("ChangeTray", mdlLineForTrace)
        {
            this._trayIndex = trayIndex;
            _changeTrayCommand = changeTrayCommand;
            _setupRacksCommand = setupRacksCommand;
        }

        public InstrumentChangeTrayCommand(MethodRackTray tray, int trayIndex, string mdlLineForTrace, InstrumentCommand changeTrayCommand, InstrumentSetupRacksCommand setupRacksCommand)
            : base("ChangeTray", mdlLineForTrace)
        {
            this._tray = tray;
            this._trayIndex = trayIndex;
            _changeTrayCommand = changeTrayCommand;
            _setupRacksCommand = setupRacksCommand;
        }
        #endregion

        public string CreateCycleEventLogInstrumentCommands(RunContext context, MethodRackTray tray, int trayNumber)
        {
            StringBuilder instrumentCommands = new StringBuilder();
            int instrumentHotelCapacity = context.RunManager.InstrumentStatus.HotelShelfCount;
            // For example, tray number 3 with 10 hotel shelves gives "LogEvent  114 -ph3;*10".
            // Rack names at positions 1 and 2 are logged with events 60 and 61 only when those
            // positions are used.
            instrumentCommands.AppendLine(FormattableString.Invariant($"LogEvent  114 -ph{trayNumber};*{instrumentHotelCapacity}"));
            if (tray.IsRackPositionUsed(1))
            {
                instrumentCommands.AppendLine(FormattableString.Invariant($"LogEvent  60 -px{tray.GetRackName(1)}"));
            }
            if (tray.IsRackPositionUsed(2))
            {
                instrumentCommands.AppendLine(FormattableString.Invariant($"LogEvent  61 -px{tray.GetRackName(2)}"));
            }
            return instrumentCommands.ToString();
        }

        private string Compile(RunContext context, bool calledFromOnRun)
        {
            // Compared with the tray index tracked at compile time, so a repeated ChangeTray to
            // the same tray compiles to an echo; the message shows the 1-based number, for example
            // "ChangeTray 3" for index 2.
            if (context.CurrentTrayIndex == this._trayIndex)
            {
                return FormattableString.Invariant($"echo Skipped 'ChangeTray {this._trayIndex + 1}' - tray is already loaded");
            }

            string trayPositionVariableName = context.CurrentCommandBlock.SetupTrayPositionVariable(this._trayIndex);
            MethodRackTray trayTemp = this._tray ?? context.RackManager.Trays[this._trayIndex];
            // A hotel position of 0 is replaced with the 1-based tray index before the variable
            // takes the position.
            if (trayTemp.TrayPositionInHotel == 0)
            {
                // For example, tray index 1 with hotel position 0 gets position 2; the change
                // stays on that tray object.
                trayTemp.TrayPositionInHotel = this._trayIndex + 1;
            }
            context.CurrentCommandBlock.Variables[trayPositionVariableName].Value =
                trayTemp.TrayPositionInHotel.ToString(NumberFormatInfo.InvariantInfo);
            // Updated while compiling, so later ChangeTray commands compiled in the same pass see
            // this tray as current.
            context.CurrentTrayIndex = new int?(_trayIndex);

            StringBuilder bld = new StringBuilder();
            if (context.RackManager.HotelHandler.IsEnabled)
            {
                if (!calledFromOnRun)
                {
                    bld.AppendLine(context.WorkRequestManager.PrepareWorkRequest(this, context));//calledFromOnRun indicates that this is the second phase of CT after WorkRequestManager processed it
                }
            }
            else
            {
                // Without a hotel, the underlying change-tray command is compiled inline in both
                // phases.
                bld.AppendLine(_changeTrayCommand.Compile(context));
            }
            bld.AppendLine(_setupRacksCommand.Compile(context));
            if (_tray!=null)
            {
                // Event-log lines are added only when the tray was given to the constructor, with
                // its hotel position as the tray number.
                bld.AppendLine(CreateCycleEventLogInstrumentCommands(context, _tray, trayTemp.TrayPositionInHotel));
            }
            return bld.ToString();
        }

        internal override string Compile(RunContext context)
        {
            return this.Compile(context, false);
        }

        private bool IsTrayCurrentlyLoaded(RunContext context, int trayIndex)
        {
            // With a hotel, the check compares the hotel's loaded position with the tray's hotel
            // position; without one, it falls back to the compile-time index.
            if (context.RackManager.HotelHandler.IsEnabled)
            {
                if (!context.RackManager.HotelHandler.IsTrayLoaded)
                {
                    return false;
                }
                return context.RackManager.HotelHandler.LoadedTrayPosition ==
                       context.RackManager.Trays[trayIndex].TrayPositionInHotel;
            }
            return context.CurrentTrayIndex == trayIndex;
        }

        internal override void OnRun(RunContext context, out ExitCode exitCode)
        {
            if (IsTrayCurrentlyLoaded(context, this._trayIndex))
            {
                exitCode = ExitCode.NoError;
                return;
            }
            RackManager rackManager = context.RackManager;
            if (this._tray != null)
            {
                // An explicitly given tray replaces the rack manager's entry before the tray is
                // looked up.
                rackManager.Trays[this._trayIndex] = this._tray;
            }
            MethodRackTray tray = rackManager.Trays[this._trayIndex];

            IMethodHotelHandler hotelHandler = context.RackManager.HotelHandler;

            if (hotelHandler.IsEnabled)
            {
                // The hotel moves before anything is compiled; an error here ends OnRun with that
                // exit code and no command is sent.
                exitCode = hotelHandler.ChangeTray(tray.TrayPositionInHotel, true, tray.GetRackName(1, "", true),
                                                   tray.GetRackName(2, "", true));
                if (exitCode.IsError)
                {
                    return;
                }
            }

            // Passing true leaves out the work request, since the hotel has already moved, while
            // still setting the position variable and the current tray index.
            string compiledCommand = Compile(context, true);

            context.MainLink.TryRunCommand(compiledCommand, -1, out exitCode);
            if (exitCode.IsError)
            {
                // A main-link error is kept in context.ExitCode; when a simulator is used, its
                // load result then becomes the returned exitCode.
                context.ExitCode = exitCode;
            }

            if (context.IsSimulatorUsed)
            {
                context.SimulatorController.Initialize(context);
                // The simulator gets the 1-based tray number.
                exitCode = context.SimulatorController.LoadAnalyteDataForTray(this._trayIndex + 1, context.MdlMethod.Positions);
            }
        }

        public ExitCode DoWorkFromCallBack(RunContext context)
        {
            // Needs _tray, so it applies only to commands built with the second constructor. Both
            // current indices become the hotel position minus one, so position 4 gives index 3.
            context.RackManager.Trays[_trayIndex] = _tray;
            context.RunManager.CycleEventManager.CurrentTrayIndex = _tray.TrayPositionInHotel - 1;
            context.CurrentCommandBlock.CurrentTrayIndex = _tray.TrayPositionInHotel - 1;
            IMethodHotelHandler hotelHandler = context.RackManager.HotelHandler;
            if (hotelHandler.IsEnabled)
            {
                return hotelHandler.ChangeTray(_tray.TrayPositionInHotel, false, _tray.GetRackName(1, "", false),
                    _tray.GetRackName(2, "", false));
            }
            return ExitCode.NoError;
        }
    }
}
