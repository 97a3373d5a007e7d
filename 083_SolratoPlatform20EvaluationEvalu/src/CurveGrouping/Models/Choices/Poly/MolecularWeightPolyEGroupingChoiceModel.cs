/*
 * Derives a grouping key from the molecular weight of sub-injection E in a curve's poly injection,
 * and builds the default entity for this choice. It reports E as its NamedSubInjectionType; the
 * constructor forwards everything else to InjectionGroupingChoiceModel, which supplies
 * GetInjectionModel and ConvertEmptyStrings.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class MolecularWeightPolyEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightPolyEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Sub-injection E here matches the E member read in GetGroupingKey; changing one without
        /// the other would mismatch them.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.E;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Builds an EMolecularW entity; the inclusion flag and grouping type come from the
            // caller unchanged.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.EMolecularW, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // If the model is absent or not IInjectionModelPoly, ?. yields null instead of
            // E.MolecularWeight's ToString text, and ConvertEmptyStrings receives that null.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.E.MolecularWeight.ToString());
        }
    }
}
