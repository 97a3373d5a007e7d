using System;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the temperature changed event.
    /// </summary>
    public class TemperatureChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event argument for a temperature change
        /// </summary>
        /// <param name="analysisTemperature">Current analysis temperature</param>
        /// <param name="analysisTargetTemperature">Target analysis temperature</param>
        /// <param name="analysisTemperatureStable">Stablilty</param>
        /// <param name="trayTemperature">Current tray temperature</param>
        /// <param name="trayTargetTemperature">Target tray temperature</param>
        /// <param name="trayTemperatureStable">Stability flag</param>
        public TemperatureChangedEventArgs(float analysisTemperature, float analysisTargetTemperature, bool analysisTemperatureStable, float trayTemperature,
            float trayTargetTemperature, bool trayTemperatureStable)
        {
            // Temperatures are stored unchanged, without unit conversion or range checks. The
            // stable flags come from the caller and are not derived from the difference between
            // current and target values.
            AnalysisTemperature = analysisTemperature;
            AnalysisTargetTemperature = analysisTargetTemperature;
            AnalysisTemperatureStable = analysisTemperatureStable;
            TrayTemperature = trayTemperature;
            TrayTargetTemperature = trayTargetTemperature;
            TrayTemperatureStable = trayTemperatureStable;
        }

        /// <summary>
        /// Current analysis temperature
        /// </summary>
        public float AnalysisTemperature { get; private set; }

        /// <summary>
        /// Target analysis temperature
        /// </summary>
        public float AnalysisTargetTemperature { get; private set; }

        /// <summary>
        /// Indicates if the analysis temperature is stable
        /// </summary>
        public bool AnalysisTemperatureStable { get; private set; }

        /// <summary>
        /// Current tray temperature
        /// </summary>
        public float TrayTemperature { get; private set; }

        /// <summary>
        /// Target tray temperature
        /// </summary>
        public float TrayTargetTemperature { get; private set; }

        /// <summary>
        /// Indicates if the tray temperature is stable
        /// </summary>
        public bool TrayTemperatureStable { get; private set; }
    }
}
