/*
 * Lists the relative positions offered for the affinity range: WithinAffinityRange and BeforeStart
 * always, and AfterEnd when machine learning is off or the application version allows it.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public sealed class AffinityRangeSupportedPositionsProvider : IAffinityRangeSupportedPositionsProvider
    {
        private readonly IPredictionModelIdProvider _predictionModelIdProvider;

        public IEnumerable<RelativePosition> SupportedPositions
        {
            get
            {
                // The property is an iterator, so UseMachineLearning and ApplicationVersion are
                // read again on each enumeration, not at construction.
                yield return RelativePosition.WithinAffinityRange;
                yield return RelativePosition.BeforeStart;
                if (!_predictionModelIdProvider.UseMachineLearning
                    || IsRelativePositionAfterEndSupported(_predictionModelIdProvider.ApplicationVersion))
                {
                    yield return RelativePosition.AfterEnd;
                }
            }
        }

        public AffinityRangeSupportedPositionsProvider(IPredictionModelIdProvider predictionModelIdProvider)
        {
            _predictionModelIdProvider = predictionModelIdProvider;
        }

        /// <summary>
        /// Any version below 2 supports AfterEnd; version 2 with machine learning on yields only
        /// the first two positions.
        /// </summary>
        public static bool IsRelativePositionAfterEndSupported(int applicationVersion) => applicationVersion < 2;
    }
}
