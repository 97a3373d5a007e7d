/*
 * Builds the text label for one injection event on the chart from several parts: the injection
 * type's display name, the one-based injection number, a sub-injection part chosen by injection
 * type, the event word, and for dual injections an A or B marker. For example, an Aba injection at
 * index 0, sub-injection 0, Start gives the display name followed by " 1 pre-analyte start".
 */
using System;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public static class InjectionDisplayName
    {
        public static string Create(InjectionDataModelType injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex, bool hasMultipleSubInjections)
        {
            // The leading space separates the number from the type name, and index 0 shows as 1.
            var prefix = " " + (injectionIndex + 1).ToString(CultureInfo.CurrentCulture);
            var zeroToOneSuffix = string.Empty;
            var aBSuffix = string.Empty;

            switch (injectType)
            {
                case InjectionDataModelType.SingleCycleKinetics:
                    zeroToOneSuffix = ", Conc " + (subInjectionIndex + 1).ToString();
                    break;
                case InjectionDataModelType.Aba:
                    if (subInjectionIndex == 0)
                        zeroToOneSuffix = " pre-analyte";
                    break;
                // Dual labels put A or B after the event word, and a dissociation end gets no
                // marker. Sub-index 1 with End gives "... 1 end B".
                case InjectionDataModelType.Dual:
                    if (injectionEvent != InjectionEvent.DissociationEnd)
                    {
                        aBSuffix = " " + (subInjectionIndex == 0 ? "A" : "B");
                    }
                    break;
                // Other types number sub-injections only when there are several, so sub-index 2
                // reads " #3".
                default:
                    if (hasMultipleSubInjections)
                    {
                        zeroToOneSuffix = " #" + (subInjectionIndex + 1);
                    }
                    break;
            }

            var typeName = injectType.ToDisplayName();

            switch (injectionEvent)
            {
                case InjectionEvent.Start:
                    return typeName + prefix + zeroToOneSuffix + " start" + aBSuffix;
                case InjectionEvent.End:
                    return typeName + prefix + zeroToOneSuffix + " end" + aBSuffix;
                case InjectionEvent.DissociationEnd:
                    return typeName + prefix + zeroToOneSuffix + " dissociation end" + aBSuffix;
                // Any event value other than the three above throws.
                default:
                    throw new ArgumentNullException(nameof(injectionEvent));
            }
        }
    }
}
