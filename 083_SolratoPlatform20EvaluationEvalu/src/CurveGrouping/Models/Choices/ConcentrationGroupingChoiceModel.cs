/*
 * Builds a key from the sub-injection concentrations of the assigned injection plus the curve's
 * concentration unit. Dual injection models are not grouped by concentration here and all fall
 * under N/A.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ConcentrationGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ConcentrationGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ConcentrationGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            var injectionModel = GetInjectionModel(curve);

            if (injectionModel is IInjectionModelDual)
            {
                return ConvertEmptyStrings(string.Empty);
            }

            // Concentrations are joined with semicolons. For example, two values that print as 10
            // and 20, with unit nM, give the key "10;20 nM".
            var concentrations = string.Join(";", injectionModel.SubInjectionConcentrations);
            // An empty join gives N/A with no unit. A non-empty join skips ConvertEmptyStrings and
            // always gets a space and the unit appended, even when the unit text is empty.
            return string.IsNullOrEmpty(concentrations) ? ConvertEmptyStrings(string.Empty) : concentrations + " " + curve.ConcentrationUnitAsString;
        }
    }
}
