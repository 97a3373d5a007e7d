/*
 * Groups curves by the Aba flanking solution of the injection assigned to this grouping choice.
 * GetGroupingKey gets that injection through the base class lookup and reads its flanking solution
 * only when it is an IInjectionModelAba. Any other model, or an empty solution, gets the shared
 * N/A key.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class AbaFlankingSolutionGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public AbaFlankingSolutionGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Only the choice type is fixed here. The inclusion flag and the injection grouping
            // type, which decides which injection is read, come from the caller.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.AbaFlankingSolutionGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            if (GetInjectionModel(curve) is IInjectionModelAba injectionModelAba)
            {
                return ConvertEmptyStrings(injectionModelAba.AbaFlankingSolution);
            }

            return ConvertEmptyStrings(null);
        }
    }
}
