/*
 * Uses the molecular weight of poly sub-injection D, as text, as a curve's grouping key, and
 * builds this choice's default entity. The class overrides NamedSubInjectionType to report D, and
 * otherwise relies entirely on InjectionGroupingChoiceModel, to which the constructor forwards its
 * three arguments.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class MolecularWeightPolyDGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightPolyDGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Declares D as this choice's sub-injection, the same one whose MolecularWeight forms the
        /// key below; keep the two in step.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.D;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Static factory producing a DMolecularW entity from the caller's inclusion flag and
            // grouping type.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.DMolecularW, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Curves without an IInjectionModelPoly model give null through the as-cast and ?.,
            // skipping ToString before ConvertEmptyStrings.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.D.MolecularWeight.ToString());
        }
    }
}
