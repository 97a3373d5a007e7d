using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for estimations of runtime and consumption
    /// </summary>
    public interface IRuntimeAndConsumption
    {
        /// <summary>
        /// Estimates for running a method.
        /// </summary>
        /// <param name="mdlMethod">Method to run.</param>
        /// <param name="prerunSetup">Method to use for running the prerun</param>
        /// <returns>Estimated runtime and consumption.</returns>
        Estimates GetMethodEstimates(string mdlMethod, MdlPrerunSetup prerunSetup);

        /// <summary>
        /// Estimates for dock.
        /// </summary>
        /// <returns>Estimated runtime and consumption.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Estimates GetDockEstimates();

        /// <summary>
        /// Estimates for undock.
        /// </summary>
        /// <returns>Estimated runtime and consumption.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Estimates GetUndockEstimates();

        /// <summary>
        /// Estimates for set analysis temperature.
        /// </summary>
        /// <returns>Estimated runtime and consumption.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Estimates GetSetAnalysisTemperatureEstimates();

        /// <summary>
        /// Estimates for set tray (sample buffer) temperature.
        /// </summary>
        /// <returns>Estimated runtime and consumption.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Estimates GetSetTrayTemperatureEstimates();

        /// <summary>
        /// Estimates for change buffer position.
        /// </summary>
        /// <returns>Estimated runtime and consumption.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Estimates GetChangeBufferPositionEstimates();

        /// <summary>
        /// Estimates for starting standby.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Estimates StandbyEstimates { get; }
    }
}
