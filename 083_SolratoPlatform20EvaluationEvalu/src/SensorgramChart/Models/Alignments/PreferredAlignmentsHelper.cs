/*
 * Turns a named sub-injection kind into the sub-injection index used for preferred alignments. For
 * Aba injections the result is fixed at 1, the sub-injection after the one that display names
 * label pre-analyte.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public static class PreferredAlignmentsHelper
    {
        public static int GetSubInjectionIndex(InjectionDataModelType type, NamedSubInjectionType subinjectionType)
        {
            var subIndex = subinjectionType.ToSubInjection();
            if (type.Equals(InjectionDataModelType.Aba))
                subIndex = 1;

            return subIndex;
        }
    }
}
