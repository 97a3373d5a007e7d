/*
 * Bundles the curve, properties, run-status and single-run/channel checker providers that
 * evaluation item models read from, and exposes each one as a get-only property. The
 * EvaluationData constructor chains to the injecting constructor, passing it a default provider
 * built from the same evaluation data for each role. It then keeps that data so it can answer
 * injection-type queries directly.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class EvaluationModelDataProvider : IEvaluationModelDataProvider
    {
        private readonly EvaluationData _evaluationData;

        /// <summary>
        /// Chains to the four-argument constructor first, so the providers are assigned before
        /// _evaluationData is stored, and all four providers share this one EvaluationData
        /// instance.
        /// </summary>
        public EvaluationModelDataProvider(EvaluationData evaluationData)
            : this(
                new EvaluationCurveProvider(evaluationData),
                new EvaluationPropertiesDataProvider(evaluationData),
                new RunStatusProvider(evaluationData),
                new SingleRunAndChannelChecker(evaluationData))
        {
            _evaluationData = evaluationData;
        }

        /// <summary>
        /// Assigns the given providers as they are, with no null checks.
        /// </summary>
        public EvaluationModelDataProvider(IEvaluationCurveProvider curveProvider, IEvaluationPropertiesDataProvider evaluationPropertiesDataProvider, IRunStatusProvider runStatusProvider, ISingleRunAndChannelChecker singleRunAndChannelChecker)
        {
            CurveProvider = curveProvider;
            EvaluationPropertiesDataProvider = evaluationPropertiesDataProvider;
            RunStatusProvider = runStatusProvider;
            SingleRunAndChannelChecker = singleRunAndChannelChecker;
        }

        public IEvaluationCurveProvider CurveProvider { get; }
        public IEvaluationPropertiesDataProvider EvaluationPropertiesDataProvider { get; }
        public IRunStatusProvider RunStatusProvider { get; }
        
        public IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections()
        {
            // The list comes straight from EvaluationData, not from any of the exposed providers.
            return _evaluationData.CreateAvailableInjectionTypesAndSubInjections();
        }

        public ISingleRunAndChannelChecker SingleRunAndChannelChecker { get; }
    }
}
