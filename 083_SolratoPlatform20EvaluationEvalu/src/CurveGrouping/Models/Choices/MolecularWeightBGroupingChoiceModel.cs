/*
 * Groups curves by the molecular weight of sub-injection B of a dual injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class MolecularWeightBGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightBGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Reports sub-injection B to callers. The base lookup ignores named sub-injections, so the
        /// B half is picked in GetGroupingKey instead.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.B;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.MolecularWeightBGroupingChoice, injectionGroupingType);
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
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelDual)?.B.MolecularWeight.ToString());
        }
    }
}
