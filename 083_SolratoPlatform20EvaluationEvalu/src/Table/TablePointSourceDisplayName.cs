/*
 * Passes each display-name request to a provider chosen by the runtime type of the point source,
 * so one instance can head columns of mixed kinds. Each call builds a fresh provider, and formula
 * providers receive the sort-order provider passed to the constructor. Unrecognised sources get
 * empty headings, an empty description and a null tooltip. IsCurvePointSourcesSupported reports
 * whether a source is recognised.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public sealed class TablePointSourceDisplayName : ICurvePointSourceDisplayNames
    {
        private readonly IFormulaSortOrderInfoProvider _sortOrderInfoProvider;

        public TablePointSourceDisplayName(IFormulaSortOrderInfoProvider sortOrderInfoProvider)
        {
            _sortOrderInfoProvider = sortOrderInfoProvider;
        }

        private ICurvePointSourceDisplayNames GetDisplayName(ICurvePointSource pointSource)
        {
            // The checks run in this order and the first match wins. The three report point source
            // kinds share one provider, and null means the kind is not handled.
            if (pointSource is GeneralVariableSource)
                return new GeneralCurvePointSourceDisplayNames();
            if (pointSource is InjectVariableSource)
                return new InjectCurvePointSourceDisplayNames();
            if (pointSource is UserDefinedVariableSource)
                return new UserDefinedCurvePointSourceDisplayNames();
            if (pointSource is AbsoluteReportPointSource)
                return new ReportPointSourceDisplayNames();
            if (pointSource is RelativeReportPointSource)
                return new ReportPointSourceDisplayNames();
            if (pointSource is SlopeReportPointSource)
                return new ReportPointSourceDisplayNames();
            if (pointSource is FormulaPointSource)
                return new FormulaPointSourceDisplayNames(_sortOrderInfoProvider);
            return null;
        }

        public bool IsCurvePointSourcesSupported(ICurvePointSource source)
        {
            return GetDisplayName(source) != null;
        }

        /// <summary>
        /// The three heading and tooltip lookups are explicit interface members, reachable only
        /// through an ICurvePointSourceDisplayNames reference. FindVariableDescription is also
        /// public on the class itself.
        /// </summary>
        string ICurvePointSourceDisplayNames.FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            var displayNames = GetDisplayName(pointSource);
            return displayNames != null ? displayNames.FindMinorColumnHeading(pointSource) : string.Empty;
        }

        string ICurvePointSourceDisplayNames.FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            var displayName = GetDisplayName(pointSource);
            return displayName != null ? displayName.FindMajorColumnHeading(pointSource) : string.Empty;
        }

        string ICurvePointSourceDisplayNames.FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            var displayName = GetDisplayName(pointSource);
            // Falls back to null rather than empty, matching the inject and user-defined
            // providers, which return a null tooltip too.
            return displayName != null ? displayName.FindColumnHeadingToolTip(pointSource) : null;
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            var displayName = GetDisplayName(pointSource);
            return displayName != null ? displayName.FindVariableDescription(pointSource) : string.Empty;
        }
    }
}
