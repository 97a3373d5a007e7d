/*
 * Declares the data an evaluation model reads: curves, evaluation properties, run status and a
 * single run and channel checker. It also declares a method that creates the available injection
 * types together with their sub-injections and dissociations.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;


namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public interface IEvaluationModelDataProvider
    {
        IEvaluationCurveProvider CurveProvider { get; }

        IEvaluationPropertiesDataProvider EvaluationPropertiesDataProvider { get; }

        IRunStatusProvider RunStatusProvider { get; }

        IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections();
        ISingleRunAndChannelChecker SingleRunAndChannelChecker { get; }
    }
}
