/*
 * Supplies table column headings for inject-variable point sources. The major heading is the
 * source's Inject value as text. The minor heading is the variable's display name followed by a
 * unit suffix. Any other kind of source gets empty headings.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class InjectCurvePointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            // The as-cast yields null for sources that are not inject sources, and ?? turns that
            // into an empty string.
            return (pointSource as InjectVariableSource)?.Inject.ToString() ?? "";
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            var injectVariableSource = pointSource as InjectVariableSource;
            if (injectVariableSource != null)
                return injectVariableSource.InjectVariable.ToDisplayName() + UnitString(injectVariableSource.InjectVariable);
            return "";
        }

        private static string UnitString(InjectVariableType injectVariable)
        {
            // Times are in seconds, molecular weights in daltons and flow rate in microlitres per
            // minute. The listed unitless cases share the default branch, so any unlisted value
            // also gets no suffix.
            switch (injectVariable)
            {
                case InjectVariableType.ContactTime:
                case InjectVariableType.ContactTimeA:
                case InjectVariableType.DissociationTime:
                case InjectVariableType.PreAnalyteContactTime:
                    return " (s)";
                case InjectVariableType.MolecularWeight:
                case InjectVariableType.MolecularWeightA:
                    return " (Da)";
                case InjectVariableType.FlowRate:
                    return " (µl/min)";
                case InjectVariableType.PreAnalyteSolution:
                case InjectVariableType.SckConcentration:
                case InjectVariableType.MixSolution:
                case InjectVariableType.MixRatio:
                default:
                    return "";
            }
        }
 
        public string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            return null;
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            return string.Empty;
        }
    }
}
