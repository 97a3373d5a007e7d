/*
 * Groups curves by the molecular weight of sub-injection C in a poly injection, rendered as text,
 * and builds the default entity for this choice. Besides the key, it reports C as its
 * NamedSubInjectionType; all other behaviour and state come from InjectionGroupingChoiceModel via
 * the forwarding constructor.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class MolecularWeightPolyCGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightPolyCGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Reports sub-injection C, the same member GetGroupingKey reads, so the two must change
        /// together.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.C;

        /// <summary>
        /// Only the choice type CMolecularW is fixed; inclusion and grouping type are passed
        /// through.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.CMolecularW, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // A model that is missing or not IInjectionModelPoly stops the ?. chain, and null
            // reaches ConvertEmptyStrings; otherwise the key is C.MolecularWeight's ToString text.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.C.MolecularWeight.ToString());
        }
    }
}
