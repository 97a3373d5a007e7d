/*
 * Holds what is needed to smooth injection spikes on one curve: its x values, a median filter and
 * the injection events. A disabled instance passes data through unchanged. Callers run
 * ReduceInjectionSpikes to smooth the curve. They then use
 * RevertPreviousDespikingForPointsInsideDespikerRange to put back the original y values at points
 * inside any injection event range. The two factories choose the mode. Only the enabled mode
 * checks its inputs for null.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Despiker;

    internal sealed class DespikerContext : Interfaces.IDespikerContext
    {
        private readonly bool _isEnabled;
        private readonly float[] _xValues;
        private readonly MedianFilterSensorgram _injectionOutlierReducer;
        private readonly IReadOnlyList<InjectEvent> _injectionEvents;

        private DespikerContext(bool isEnabled, float[] xValues, MedianFilterSensorgram injectionOutlierReducer, IReadOnlyList<InjectEvent> injectionEvents)
        {
            // The checks apply only when enabled, because the disabled mode never touches these
            // fields.
            if (isEnabled)
            {
                if (xValues == null)
                {
                    throw new ArgumentNullException(nameof(xValues));
                }

                if (injectionOutlierReducer is null)
                {
                    throw new ArgumentNullException(nameof(injectionOutlierReducer));
                }

                if (injectionEvents == null)
                {
                    throw new ArgumentNullException(nameof(injectionEvents));
                }
            }

            _isEnabled = isEnabled;
            _xValues = xValues;
            _injectionOutlierReducer = injectionOutlierReducer;
            _injectionEvents = injectionEvents;
        }

        public static Interfaces.IDespikerContext CreateDisabled()
        {
            // The null filter is acceptable here because both public methods return before using
            // it when disabled.
            return new DespikerContext(false, Array.Empty<float>(), null, Array.Empty<InjectEvent>());
        }

        public static Interfaces.IDespikerContext CreateEnabled(float[] xValues, MedianFilterSensorgram injectionOutlierReducer, IReadOnlyList<InjectEvent> injectionEvents)
        {
            return new DespikerContext(true, xValues, injectionOutlierReducer, injectionEvents);
        }

        /// <summary>
        /// Uses the x values passed in, not the stored ones. yValuesBefore and yValuesAfter need at
        /// least xValues.Count entries. Each point is tested against every event, so the cost is
        /// points times events.
        /// </summary>
        public double[] RevertPreviousDespikingForPointsInsideDespikerRange(IReadOnlyList<float> xValues, IReadOnlyList<double> yValuesBefore, IReadOnlyList<double> yValuesAfter)
        {
            var result = yValuesAfter.ToArray();

            if (!_isEnabled)
            {
                return result;
            }

            for (int i = 0; i < xValues.Count; ++i)
            {
                // If any event range covers the x value, the point gets back its value from before
                // despiking.
                if (_injectionEvents.Any(e => e.InsideRange(xValues[i])))
                {
                    result[i] = yValuesBefore[i];
                }
            }

            return result;
        }

        /// <summary>
        /// When disabled, the same array instance is returned, not a copy.
        /// </summary>
        public double[] ReduceInjectionSpikes(double[] yValues)
        {
            if (!_isEnabled)
            {
                return yValues;
            }

            // Passes event times and types as parallel arrays in event order. The y values are
            // paired with the x values stored at creation, not with any later x values.
            return _injectionOutlierReducer.AddAllData(_xValues, yValues, _injectionEvents.Select(e => e.Time).ToArray(), _injectionEvents.Select(e => e.Type).ToArray());
        }
    }
}
