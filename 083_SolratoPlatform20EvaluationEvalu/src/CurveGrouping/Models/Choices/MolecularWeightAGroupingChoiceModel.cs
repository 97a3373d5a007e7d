/*
 * Groups curves by the molecular weight of sub-injection A of a dual injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class MolecularWeightAGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightAGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Reports sub-injection A to callers. The base lookup ignores named sub-injections, so the
        /// A half is picked in GetGroupingKey instead.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.A;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.MolecularWeightAGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // A non-dual model makes the as-cast null, which makes the whole null-conditional
            // chain null, so the curve gets N/A rather than an exception. The weight is printed by
            // ToString with no culture.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelDual)?.A.MolecularWeight.ToString());
        }
    }
}
