using System;
using System.Collections.Generic;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun.RackHandling
{
    /// <summary>
    /// Used when the tray store is disabled: tray moves return MethodHotelHandlerIsDisabled, while
    /// recovery, the run calls and the reset succeed without doing anything.
    /// </summary>
    internal class DisabledHotelHander : IMethodHotelHandler
    {
        public bool IsEnabled { get { return false; } }
        public bool IsTrayLoaded { get { return false; } }
        public int LoadedTrayPosition { get { return 0; } }
                /// <summary>
        /// Sets up this class to run new run.
        /// </summary>
        /// <param name="usedTrays">The trays to use for this run.</param>
        public void PrepareForNewRun(IEnumerable<ILoadTray> usedTrays)
        {
            // Ignored
        }

        /// <summary>
        /// Allow the handler to unload the tray to set the hotel into standby mode.
        /// </summary>
        public void FinishRun()
        {
            // Ignored
        }

        /// <summary>
        /// Loads the given tray and positions the it, including pulling up arms, if needed.
        /// If a standby tray is loaded when this method is called it is pulled out of the stage, 
        /// moved into the hotel and the new tray is loaded and moved to the stage.
        /// </summary>
        /// <param name="trayPosition">The position in the tray to load. </param>
        /// <param name="allowStandby">Whether a standby tray is allowed. If it is false the tray in the 
        /// stage will be pulled out and put back into the hotel rack.</param>
        /// <param name="rack1">The rack to load in the inner position, pass "" for no rack.</param>
        /// <param name="rack2">The rack to load in the outer position, pass "" for no rack.</param>
        public ExitCode ChangeTray(int trayPosition, bool allowStandby, string rack1, string rack2)
        {
            return RunTimeError.Create(MethodRunExitCode.MethodHotelHandlerIsDisabled);
        }

        /// <summary>
        /// Unloads the tray currently loaded into the instrument and puts it in the hotel.
        /// </summary>
        /// <param name="allowStandby">Whether a standby tray is allowed. If it is false the tray in the 
        /// stage will be pulled out to the hotel rack.</param>
        public ExitCode UnloadTray(bool allowStandby)
        {
            return RunTimeError.Create(MethodRunExitCode.MethodHotelHandlerIsDisabled);
        }

        /// <summary>
        /// Checks conditions that could be indicitations that the tray is jammed and then
        /// if they are present will try to recover the tray.
        /// </summary>
        public ExitCode RecoverJammedTrayWhenNeeded()
        {
            // Returns success, not the disabled error, since with nothing loaded there is no jam
            // to recover.
            return ExitCode.NoError;
        }

        /// <summary>
        /// Gets the necessary event data for when the cycle has started.
        /// </summary>
        /// <returns>The TrayTimingInfo, containing information the GUI needs to know -
        /// if and when a tray has changed.</returns>
        public HotelCycleEventData GetCycleStartCycleEventData()
        {
            // Reports that no tray changed, with zero timings.
            return new HotelCycleEventData(false, 0, TimeSpan.Zero, TimeSpan.Zero);
        }

        /// <summary>
        /// Resets the data for trays and cycles. 
        /// </summary>
        public void ResetCycleEventData()
        {
            // Ignored
        }
    }
}
