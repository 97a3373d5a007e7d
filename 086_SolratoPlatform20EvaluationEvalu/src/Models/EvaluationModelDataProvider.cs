/*
 * Bundles the curve, properties and run-status providers that an evaluation item model reads from.
 * It also lists the injection types, with their sub-injections and dissociations, available in the
 * evaluation data. The first constructor builds all three providers over one EvaluationData and
 * also keeps that data. The second constructor takes ready-made providers instead.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class EvaluationModelDataProvider : IEvaluationModelDataProvider
    {
        private readonly EvaluationData _evaluationData;

        public EvaluationModelDataProvider(EvaluationData evaluationData) :
            this(new EvaluationCurveProvider(evaluationData),
                new EvaluationPropertiesDataProvider(evaluationData),
                new RunStatusProvider(evaluationData))
        {
            _evaluationData = evaluationData;
        }

        public EvaluationModelDataProvider(IEvaluationCurveProvider curveProvider,
            IEvaluationPropertiesDataProvider evaluationPropertiesDataProvider,
            IRunStatusProvider runStatusProvider)
        {
            CurveProvider = curveProvider;
            EvaluationPropertiesDataProvider = evaluationPropertiesDataProvider;
            RunStatusProvider = runStatusProvider;
        }

        public IEvaluationCurveProvider CurveProvider { get; }

        public IEvaluationPropertiesDataProvider EvaluationPropertiesDataProvider { get; }

        public IRunStatusProvider RunStatusProvider { get; }

        /// <summary>
        /// Needs an instance built from EvaluationData, because the provider-only constructor
        /// leaves _evaluationData unset.
        /// </summary>
        public IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections()
        {
            return _evaluationData.CreateAvailableInjectionTypesAndSubInjections();
        }
    }
}
