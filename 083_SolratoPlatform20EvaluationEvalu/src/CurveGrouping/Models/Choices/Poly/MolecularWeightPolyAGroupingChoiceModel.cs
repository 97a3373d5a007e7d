/*
 * Groups curves by the molecular weight of sub-injection A of a poly injection model, written as
 * text. CreateDefaultEntity builds the Mw_A choice entity that is given to the constructor along
 * with the assignable injections and the callback.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    public class MolecularWeightPolyAGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightPolyAGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Must stay A, in step with the A member read in GetGroupingKey.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.A;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            var entity = new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.Mw_A, injectionGroupingType);

            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null) { throw new ArgumentNullException(nameof(curve)); }

            var injectionModel = GetInjectionModel(curve) as IInjectionModelPoly;

            // When the model is not poly, the null-conditional skips both the A read and ToString.
            // ConvertEmptyStrings then receives null.
            return ConvertEmptyStrings(injectionModel?.A.MolecularWeight.ToString());
        }
    }
}
