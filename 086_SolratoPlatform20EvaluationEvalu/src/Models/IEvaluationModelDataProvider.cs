/*
 * Gives an evaluation model its curve, properties and run status providers. It also builds the
 * combinations of injection type, sub-injection and dissociation that are available.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public interface IEvaluationModelDataProvider
    {
        IEvaluationCurveProvider CurveProvider { get; }
        IEvaluationPropertiesDataProvider EvaluationPropertiesDataProvider { get; }
        IRunStatusProvider RunStatusProvider { get; }

        IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections();
    }
}
