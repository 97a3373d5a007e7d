/*
 * Groups curves by the Aba pre-analyte contact time of the assigned injection. The injection comes
 * from the base class lookup. When it is an IInjectionModelAba, its contact time becomes the text
 * key; otherwise the key is N/A.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class AbaPreAnalyteContactTimeGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public AbaPreAnalyteContactTimeGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.AbaPreAnalyteContactTimeGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            if (GetInjectionModel(curve) is IInjectionModelAba injectionModelAba)
            {
                // ToString gets no culture argument, unlike the invariant-culture temperature key,
                // so the key is whatever this value's type prints by default. An empty result
                // still becomes N/A.
                return ConvertEmptyStrings(injectionModelAba.AbaPreAnalyteContactTime.ToString());
            }

            return ConvertEmptyStrings(null);
        }
    }
}
