/*
 * Groups curves by the solution of poly sub-injection B and supplies a default entity for that
 * choice. NamedSubInjectionType reports B, matching the member GetGroupingKey reads; everything
 * else, including injection lookup and ConvertEmptyStrings, comes from
 * InjectionGroupingChoiceModel via the forwarding constructor.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class SolutionPolyBGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionPolyBGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Must stay B while GetGroupingKey reads the B sub-injection, so the two remain in
        /// agreement.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.B;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Static, so it needs no model instance; it fixes the choice type to BSolutionPoly.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.BSolutionPoly, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Null curves already threw above; a missing or non-poly model gives null through the
            // as-cast and ?., which goes to ConvertEmptyStrings.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.B.Solution);
        }
    }
}
