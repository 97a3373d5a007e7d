namespace InstrumentSimulator.Model
{
    /// <summary>
    /// Helper class to get the status from the simulated instrument in StatusListener handling
    /// </summary>
    public class StatusModel
    {

        /// <summary>
        /// Strings such as temperatures and standby times stay null until set; only the stability
        /// flags, buffer option and position get defaults.
        /// </summary>
        public StatusModel()
        {
            TempStable = true;
            TempTrayStable = true;
            BufferSelectorOption = 0;
            BufferPosition = "A";
        }
        /// <summary>IsStandbyRunning: { false, true }, initial=false</summary>
        public bool IsStandbyRunning { get; set; }

        /// <summary>IsStandbyHolding: { false, true }, initial=false</summary>
        public bool IsStandbyHolding { get; set; }

        /// <summary>StandbyState</summary>
        public string StandbyState { get; set; }

        /// <summary>StandbyTimeRemaining, unit=s, initial=86399; used in OPERATION:STATUS?</summary>
        public string StandbyRemainingTime { get; set; }

        /// <summary>StandbyHoldTime, unit=s</summary>
        public string StandbyHoldTime { get; set; }

        /// <summary>TempTarget, initial=25.00</summary>
        public string TempTarget { get; set; }

        /// <summary>Temp, initial=25.00; normal start = null</summary>
        public string Temp { get; set; }

        /// <summary>TempStable, initial=true</summary>
        public bool TempStable { get; set; }

        /// <summary>TempTrayTarget, initial=25.00</summary>
        public string TempTrayTarget { get; set; }

        /// <summary>TempTray, initial=25.00; normal start = null</summary>
        public string TempTray { get; set; }

        /// <summary>TempTrayStable, initial=true</summary>
        public bool TempTrayStable { get; set; }

        /// <summary>
        /// Buffer Selector option (0=not installed (8K legacy), 1=Water, 2=Running Buffer, 3=Surface Preparation, 4=Regeneration)
        /// </summary>
        public int BufferSelectorOption { get; set; }

        /// <summary>
        /// Buffer Selector position (A, B, C, or D depending on option)
        /// </summary>
        public string BufferPosition { get; set; }

        public bool PumpsClamped { get; set; }

        public bool SensorgramIsRunning { get; set; }

        /// <summary>
        /// Simulator-only tuning values for the generated sensorgram; both default to 0.
        /// </summary>
        public double SimulatorSensorgramNoise { get; set; }

        public double SimulatorSensorgramDrift { get; set; }
    }
}
