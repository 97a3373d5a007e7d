/*
 * Builds grouping keys from the deposition solution recorded on a curve's inject-and-elute
 * injection, plus the default entity for that choice. Nothing is stored here; the constructor
 * passes its three dependencies straight to InjectionGroupingChoiceModel, and GetGroupingKey
 * relies on that base for GetInjectionModel and ConvertEmptyStrings.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal sealed class DepositionSolutionIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public DepositionSolutionIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Creates an entity tagged DepositionSolutionInjectAndElute, carrying the supplied
        /// inclusion flag and grouping type unchanged.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.DepositionSolutionInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Curves whose injection model is absent or of another kind pass null into
            // ConvertEmptyStrings through the as-cast and ?., so they do not throw.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.DepositionSolution);
        }
    }
}
