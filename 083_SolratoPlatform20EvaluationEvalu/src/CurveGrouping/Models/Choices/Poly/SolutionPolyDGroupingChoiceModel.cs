/*
 * Keys each curve by the solution of sub-injection D in its poly injection, and builds the default
 * entity for this choice. It reports D as its NamedSubInjectionType and otherwise depends on
 * InjectionGroupingChoiceModel, which receives the constructor's arguments unchanged and provides
 * the lookup and conversion helpers.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class SolutionPolyDGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionPolyDGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// D here and the D member read in GetGroupingKey must agree, or the reported sub-injection
        /// and the key would differ.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.D;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Produces a DSolutionPoly entity from the supplied inclusion flag and grouping type.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.DSolutionPoly, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Curves lacking an IInjectionModelPoly model yield null through the as-cast and ?.,
            // and that null is what ConvertEmptyStrings receives.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.D.Solution);
        }
    }
}
