/*
 * Computes the expected Rmax of one series by narrowing shared control data to that series' own
 * flow channel and handing it to a core calculator. The factory builds the control collections on
 * the first Calculate call. Later calls reuse them until DiscardControlCalculations clears them,
 * so callers must discard after the control data changes. A series without a positive molecular
 * weight gets null, and the core is never called for it.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Extensions;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation
{
    internal sealed class ExpectedRmaxCalculator : IExpectedRmaxCalculator
    {
        private readonly IExpectedRmaxCalculatorCore _expectedRmaxCalculatorCore;
        private readonly IControlFactory _controlFactory;

        /// <summary>
        /// Lazily filled together with the next field. Only this one is tested, and null means the
        /// factory has not run since construction or since the last discard.
        /// </summary>
        private IReadOnlyCollection<RmaxControlData> _rmaxControlDataCollection;
        private IReadOnlyCollection<PositiveControlGroup> _positiveControlGroupCollection;

        public ExpectedRmaxCalculator(IExpectedRmaxCalculatorCore expectedRmaxCalculatorCore, IControlFactory controlFactory)
        {
            _expectedRmaxCalculatorCore = expectedRmaxCalculatorCore;
            _controlFactory = controlFactory;
        }

        public double? Calculate(SeriesModel seriesModel)
        {
            if (_rmaxControlDataCollection == null)
            {
                (_rmaxControlDataCollection, _positiveControlGroupCollection) = _controlFactory.Create();
            }

            var molecularWeight = seriesModel.MolecularWeight;

            // A missing, zero or negative weight yields null before any control filtering is done.
            if (!molecularWeight.HasValue || molecularWeight.Value < double.Epsilon)
            {
                return null;
            }

            var sensorgramType = seriesModel.SensorgramType();

            var seriesKey = new FlowChannelKey(seriesModel.RunId(), seriesModel.FlowChannel(), seriesModel.FlowCell(), sensorgramType);

            // Only controls whose key equals the series' run, flow channel, flow cell and
            // sensorgram type take part in the estimate.
            var filteredRmaxControlDataCollection = _rmaxControlDataCollection.Where(d => FlowChannelKey.Equals(d, seriesKey)).ToList();
            var filteredPositiveControlGroupCollection = _positiveControlGroupCollection.Where(d => FlowChannelKey.Equals(d, seriesKey)).ToList();

            // The series position is the mean of its cycle numbers; for example, cycles 3, 4 and 8
            // give 5. An empty cycle collection makes Average throw.
            return _expectedRmaxCalculatorCore.Calculate(seriesModel.CycleNumberCollection().Average(cy => (double)cy),
                molecularWeight.Value,
                filteredRmaxControlDataCollection,
                filteredPositiveControlGroupCollection,
                seriesModel.ImmobilizedLigandData());
        }

        public void DiscardControlCalculations()
        {
            _rmaxControlDataCollection = null;
            _positiveControlGroupCollection = null;
        }
    }
}
