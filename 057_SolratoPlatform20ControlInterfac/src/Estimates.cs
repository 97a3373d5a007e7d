/*
 * Holds run estimates: runtime, buffer, water and reagent volumes with their names, and
 * temperature changes. Runtime comes from an attached runtime predictor when there is one, and
 * otherwise from a stored value. Setting Runtime detaches the predictor. CreateCopy makes a
 * shallow copy that shares the predictor and TemperatureChanges objects with the original.
 */
using System;

using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;


namespace Solrato.Platform20.Control.Interfaces
{
    public class Estimates
    {
        public Estimates()
        {
            Runtime = TimeSpan.Zero;
            BufferVolume = 0;
            WaterVolume = 0;
            ReagentVolume = 0;
        }

        private TimeSpan _runtime;

        public TimeSpan Runtime
        {
            // When a predictor is attached, its current estimate takes precedence over the stored
            // value.
            get => RuntimePredictor?.EstimatedRuntime ?? _runtime;
            set
            {
                // Assigning a fixed runtime drops the predictor, so the getter returns this value
                // from now on.
                RuntimePredictor = null;
                _runtime = value;
            }
        }

        public IRuntimePredictor RuntimePredictor { get; set; }

        public int BufferVolume { get; set; }
        public string BufferName { get; set; }
        public int WaterVolume { get; set; }
        public string WaterName { get; set; }

        public int ReagentVolume { get; set; }
        public string ReagentName { get; set; }
        public bool HasReagentPosition { get; set; }

        public TemperatureChanges TemperatureChanges { get; set; }

        public Estimates CreateCopy()
        {
            // Runtime must be assigned before RuntimePredictor here: the Runtime setter clears the
            // predictor, so reversing the two would leave the copy without one. The copy shares
            // the same predictor and TemperatureChanges instances.
            return new Estimates()
                       {
                           BufferName = BufferName,
                           BufferVolume = BufferVolume,
                           ReagentName = ReagentName,
                           ReagentVolume = ReagentVolume,
                           HasReagentPosition = HasReagentPosition,
                           Runtime = Runtime,
                           RuntimePredictor = RuntimePredictor,
                           TemperatureChanges = TemperatureChanges,
                           WaterName = WaterName,
                           WaterVolume = WaterVolume
                       };
        }
    }
}
