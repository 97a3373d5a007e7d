/*
 * Keys each curve by the eluent solution of its inject-and-elute injection, and builds the default
 * entity for that choice. All behaviour beyond these two members comes from
 * InjectionGroupingChoiceModel, which receives the constructor's arguments unchanged and supplies
 * GetInjectionModel and ConvertEmptyStrings.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal sealed class EluentSolutionIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public EluentSolutionIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Returns a new entity of type EluentSolutionInjectAndElute, with inclusion and grouping
        /// type taken from the caller.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.EluentSolutionInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            // A null curve is rejected up front with ArgumentNullException, before any lookup in
            // the base.
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // A non-inject-and-elute or missing model gives null via the as-cast and ?., which
            // ConvertEmptyStrings receives as-is.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.EluentSolution);
        }
    }
}
