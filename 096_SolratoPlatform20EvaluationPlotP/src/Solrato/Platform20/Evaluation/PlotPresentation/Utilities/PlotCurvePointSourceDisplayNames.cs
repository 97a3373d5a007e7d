/*
 * Produces table headings, tooltips, chart axis labels, units and data-label text for curve point
 * sources. Sources that the shared TablePointSourceDisplayName supports are delegated to it.
 * Plot-specific kinds (report points, boundary values, normalized curve-analysis results, the
 * current x value and machine-learning columns) are handled here by type tests, and any other
 * source gets an empty string. ConcentrationUnit and AdjustmentResponseType are read at call time:
 * the first is appended to concentration headings, and the second picks the suffix of
 * adjusted-response headings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.Utilities
{
    /// <summary>
    /// Curve point source display names, supporting plot specific point sources.
    /// </summary>
    public sealed class PlotCurvePointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        /// <summary>
        /// Handles every source it reports as supported; the plot-specific branches below run only
        /// for the rest.
        /// </summary>
        readonly TablePointSourceDisplayName _tablePointSourceDisplayName;
        /// <summary>
        /// The same object as _tablePointSourceDisplayName, typed as the interface so that calls go
        /// through its interface members.
        /// </summary>
        readonly ICurvePointSourceDisplayNames _commonDisplayNames;

        /// <summary>
        /// Concentration Unit.
        /// </summary>
        internal string ConcentrationUnit { get; set; }

        /// <summary>
        /// Gets or sets the adjustment response type; the type of column heading.
        /// </summary>
        /// <value>
        /// The adjust response type.
        /// </value>
        internal AdjustmentResponseType AdjustmentResponseType { get; set; }

        public PlotCurvePointSourceDisplayNames(string concentrationUnit, AdjustmentResponseType adjustmentResponseType)
        {
            ConcentrationUnit = concentrationUnit;
            AdjustmentResponseType = adjustmentResponseType;

            // The sort-order provider receives this instance, so it sees the plot-specific names.
            var formulaOrderInfo = new PlotFormulaSortOrderInfoProvider(this);
            _tablePointSourceDisplayName = new TablePointSourceDisplayName(formulaOrderInfo);
            _commonDisplayNames = _tablePointSourceDisplayName;
        }
        #region ICurvePointSourceDisplayNames

        /// <summary>
        /// Only this interface entry adds the unit. For example, a concentration heading H with
        /// unit nM becomes "H (nM)"; internal callers of the private method get H alone.
        /// </summary>
        string ICurvePointSourceDisplayNames.FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            var minorHeadingName = FindMinorColumnHeading(pointSource);

            // If variable is a concentration, add concentration unit to the heading name.
            var variableSource = pointSource as InjectVariableSource;
            if (variableSource != null && InjectVariableTypes.IsConcentration(variableSource.InjectVariable))
                return minorHeadingName + " (" + ConcentrationUnit + ")";

            return minorHeadingName;
        }

        string ICurvePointSourceDisplayNames.FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return FindMajorColumnHeading(pointSource);
        }

        string ICurvePointSourceDisplayNames.FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            return FindColumnHeadingToolTip(pointSource);
        }

        /// <summary>
        /// The supported check comes first, so the common names win over the plot-specific branches
        /// for any source they handle.
        /// </summary>
        string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            if (_tablePointSourceDisplayName.IsCurvePointSourcesSupported(pointSource))
                return _commonDisplayNames.FindMajorColumnHeading(pointSource);

            // Plot specific point sources.  ---------------------------------------------.
            if (pointSource is ReportPointSource)
                return new ReportPointSourceDisplayNames().FindMajorColumnHeading(pointSource);

            // A normalized source takes its major heading from the source its calculation is based
            // on.
            var normalizedSource = pointSource as NormalizedCurveAnalysisSource;
            if (normalizedSource != null)
                return FindMajorNormalizedColumnHeading(normalizedSource.SourceCalculationBasedOn);

            var blsMachineSource = pointSource as BlsMachineLearningSource;
            if (blsMachineSource != null)
                return blsMachineSource.HeaderName;

            return "";
        }

        /// <summary>
        /// For a supported base source, the common minor heading is used as the major heading here.
        /// </summary>
        private string FindMajorNormalizedColumnHeading(ICurvePointSource pointSource)
        {
            if (pointSource is ReportPointSource)
                return new ReportPointSourceDisplayNames().FindMajorColumnHeading(pointSource);

            var formulaPointSource = pointSource as FormulaPointSource;
            if (formulaPointSource != null)
                return formulaPointSource.Name;

            if (pointSource is CurrentXValueCurvePointSource)
                return "Current x value";

            if (_tablePointSourceDisplayName.IsCurvePointSourcesSupported(pointSource))
                return _commonDisplayNames.FindMinorColumnHeading(pointSource);

            return "";
        }

        string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            if (_tablePointSourceDisplayName.IsCurvePointSourcesSupported(pointSource))
                return _commonDisplayNames.FindMinorColumnHeading(pointSource);

            // Plot specific point sources.  ---------------------------------------------.
            var reportPointSource = pointSource as ReportPointSource;
            // Report point headings include the unit here.
            if (reportPointSource != null)
                return FindReportPointHeading(reportPointSource, true);

            var boundaryValuesSource = pointSource as BoundaryValuesSource;
            if (boundaryValuesSource != null)
                return EnumDisplayNames.ToDisplayName(boundaryValuesSource.BoundaryColumnType);

            if (pointSource is CurrentXValueCurvePointSource)
                return "Current x value";

            var normalizedSource = pointSource as NormalizedCurveAnalysisSource;
            if (normalizedSource != null)
                return normalizedSource.Name;

            var blsMachineSource = pointSource as BlsMachineLearningSource;
            if (blsMachineSource != null)
                return blsMachineSource.NameAndUnit;

            return "";
        }

        /// <summary>
        /// This function calculates and returns the Report Point heading from the passed Report Point source.
        /// </summary>
        /// <param name="reportPointSource">Report point source</param>
        /// <param name="appendUnit" >Appends Unit to the header only if it is true else false.
        /// For scatter plot dialog appending of unit is not required hence false is passed.
        /// And when false is passed, intended result is to get just ReportPointName from this function.</param>
        /// <returns> Report point header or value </returns>
        public string FindReportPointHeading(ReportPointSource reportPointSource, bool appendUnit)
        {
            // Response Type is adjusted
            // Append Adjustment Type (relative or slope)
            if (reportPointSource.ResponseType == ResponseType.AdjustedResponse)
                return FindAdjustedColumnHeading();

            // appendUnit only matters on this path; an adjusted heading never carries a unit.
            return new ReportPointSourceDisplayNames().FindMinorColumnHeading(reportPointSource, appendUnit);
        }

        /// <summary>
        /// This function calculates and returns the Report Point heading name and appends adjustment type.
        /// </summary>        
        /// <returns> Report point header </returns>
        public string FindAdjustedColumnHeading()
        {
            string result = EnumDisplayNames.ToDisplayName(ResponseType.AdjustedResponse);
            switch (AdjustmentResponseType)
            {
                case AdjustmentResponseType.RelativeResponse:
                    // The result is, for example, the display name of ResponseType.AdjustedResponse
                    // followed by " relative".
                    result += " relative";
                    break;
                case AdjustmentResponseType.Slope:
                    result += " slope";
                    break;
                // Any other adjustment type throws, so AdjustmentResponseType must be
                // RelativeResponse or Slope whenever an adjusted heading is requested.
                default:
                    throw new InvalidOperationException("Invalid adjustment response type.");
            }
            return result;
        }

        /// <summary>
        /// Machine-learning sources are checked before the common names. Unknown sources give null
        /// rather than an empty string.
        /// </summary>
        private string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            var blsMachineSource = pointSource as BlsMachineLearningSource;
            if (blsMachineSource != null)
                return blsMachineSource.Tooltip;

            if (_tablePointSourceDisplayName.IsCurvePointSourcesSupported(pointSource))
                return _commonDisplayNames.FindColumnHeadingToolTip(pointSource);

            return null;
        }

        /// <summary>
        /// A report point gives its name followed by the response type's display name. Other
        /// sources use the axis label, falling back to the major and then the minor heading while
        /// the text is null or empty.
        /// </summary>
        public string FindDataLabelsText(ICurvePointSource pointSource)
        {
            var reportPointSource = pointSource as ReportPointSource;
            if (reportPointSource != null)
                return reportPointSource.ReportPoint.Name + " " + EnumDisplayNames.ToDisplayName(reportPointSource.ResponseType);

            var text = FindChartAxisLabel(pointSource);
            if (string.IsNullOrEmpty(text))
                text = FindMajorColumnHeading(pointSource);
            if (string.IsNullOrEmpty(text))
                text = FindMinorColumnHeading(pointSource);
            return text;
        }

        public string FindChartAxisLabel(ICurvePointSource pointSource)
        {
            var generalSource = pointSource as GeneralVariableSource;
            if (generalSource != null)
                return EnumDisplayNames.ToDisplayName(generalSource.ColumnType);

            var injectSource = pointSource as InjectVariableSource;
            if (injectSource != null)
                return injectSource.Inject + " " + EnumDisplayNames.ToDisplayName(injectSource.InjectVariable);

            var userDefinedSource = pointSource as UserDefinedVariableSource;
            if (userDefinedSource != null)
                return userDefinedSource.InjectionTypeAndIndexModel + " " + userDefinedSource.Name;

            var formulaPointSource = pointSource as FormulaPointSource;
            if (formulaPointSource != null)
                return formulaPointSource.Name;

            var normalizedSource = pointSource as NormalizedCurveAnalysisSource;
            if (normalizedSource != null)
            {
                // Recurses into the base source's label. A report point base, however, keeps only
                // its name, so base R1 with normalized name N gives "R1 N" rather than including
                // the response type.
                string headingPrefix = FindDataLabelsText(normalizedSource.SourceCalculationBasedOn) + " ";
                var reportPointSource = normalizedSource.SourceCalculationBasedOn as ReportPointSource;
                if (reportPointSource != null)
                    headingPrefix = reportPointSource.ReportPoint.Name + " ";

                return headingPrefix + normalizedSource.Name;
            }

            var blsMachineSource = pointSource as BlsMachineLearningSource;
            if (blsMachineSource != null)
                return blsMachineSource.HeaderAndName;

            return "";
        }

        /// <summary>
        /// Find a chart axis unit.
        /// </summary>
        /// <param name="pointSource">the point source</param>
        /// <param name="curves">the curves</param>
        /// <returns>a unit</returns>
        public static string FindChartAxisUnit(ICurvePointSource pointSource, IEnumerable<PlotCurveModel> curves)
        {
            // Report Point Specific Point Source
            var reportPointSource = pointSource as ReportPointSource;
            if (reportPointSource != null)
                return EnumDisplayNames.ToUnitDisplayName(reportPointSource.ResponseType);

            // Inject Values
            var injectSource = pointSource as InjectVariableSource;
            if (injectSource != null)
                switch (injectSource.InjectVariable)
                {
                    case InjectVariableType.MolecularWeight:
                    case InjectVariableType.MolecularWeightA:
                    case InjectVariableType.MolecularWeightB:
                        return "Dalton";
                    case InjectVariableType.ContactTime:
                    case InjectVariableType.PreAnalyteContactTime:
                    case InjectVariableType.DissociationTime:
                    case InjectVariableType.ContactTimeA:
                    case InjectVariableType.ContactTimeB:
                        return "s";
                    case InjectVariableType.Concentration:
                    case InjectVariableType.SckConcentration:
                    case InjectVariableType.ConcentrationA:
                    case InjectVariableType.ConcentrationB:
                        return EnumDisplayNames.ConcentrationUnitFor(curves);
                    case InjectVariableType.MixRatio:
                        return "%";
                    case InjectVariableType.FlowRate:
                        return "µl/min";
                    default:
                        return "";
                }

            // Pattern Formula Point Source
            var formulaPointSource = pointSource as FormulaPointSource;
            if (formulaPointSource != null)
                return formulaPointSource.Unit;

            // machine learning point source
            var blsMachineSource = pointSource as BlsMachineLearningSource;
            if (blsMachineSource != null)
                return blsMachineSource.Unit;

            return "";

        }

        /// <summary>
        /// Joins the major and minor headings with a space. The private minor heading is used, so
        /// no concentration unit is appended.
        /// </summary>
        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            return FindMajorColumnHeading(pointSource) + " " + FindMinorColumnHeading(pointSource);
        }

        #endregion ICurvePointSourceDisplayNames
    }
}
