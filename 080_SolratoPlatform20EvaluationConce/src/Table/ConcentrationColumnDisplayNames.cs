/*
 * Supplies the header texts, tooltips and cell formatters for the concentration table's columns.
 * Major headings and tooltips come straight from a shared TablePointSourceDisplayName. Minor
 * headings first try a concentration-specific lookup on the source's exact runtime type, and fall
 * back to the shared names only when that lookup returns null. For concentration-valued sources, a
 * unit taken from the currently filtered curves is then appended.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public class ConcentrationColumnDisplayNames : ICurvePointSourceDisplayNames
    {
        private readonly ConcentrationModel _model;
        /// <summary>
        /// Shared fallback for every heading and tooltip this class does not define itself.
        /// </summary>
        private static readonly ICurvePointSourceDisplayNames CommonDisplayNames=new TablePointSourceDisplayName(new EmptyFormulaSortOrderInfoProvider());

        /// <summary>
        /// Keys are matched against GetType(), so only these exact types hit; a subclass of one of
        /// them falls through to the common names.
        /// </summary>
        private static readonly IDictionary<Type, string> Headings = new Dictionary<Type, string>
        {
            {typeof (CalculatedConcentrationSource), "Calculated conc."},
            {typeof (MeasuredConcentrationSource), "Measured conc."},
            {typeof (AverageCalculatedConcentrationSource), "Avg. calc. conc."},
            {typeof (CalibrationCurveSource), "Calib. curve"},
            {typeof (NormalizationFactorSource), "Norm. factor"},
            {typeof (ComparedToExpectedSource), "Calc. conc. vs expected (%)"},
            {typeof (CoefficientOfVariationSource), "CV (%)"},
            {typeof (NormalizationRunSource), "Norm. run"},
            {typeof (NormalizationCycleSource), "Norm. cycle"},
            {typeof (AverageComparedToExpectedSource), "Avg. vs expected (%)"},
        };
        /// <summary>
        /// Sources whose values are concentrations and so carry the unit suffix, for example
        /// "Calculated conc. (nM)" when the filtered curves report nM.
        /// </summary>
        private static readonly HashSet<Type> SourcesWithUnit = new HashSet<Type>
        {
            typeof (CalculatedConcentrationSource),
            typeof (MeasuredConcentrationSource),
            typeof (AverageCalculatedConcentrationSource)
        };

        public ConcentrationColumnDisplayNames(ConcentrationModel model)
        {
            _model = model;
        }

        public string FindDataLabelsText(ICurvePointSource source)
        {
            // Data labels read the model's IsAnyChannelNormalizationAvailable and IsSlope flags,
            // whereas the table headings read the TableModel flags, so the two texts can differ
            // for measured response.
            return FindMajorColumnHeading(source) + " " + FindMinorColumnHeading(source, _model.IsAnyChannelNormalizationAvailable, _model.IsSlope
                                                                                 , EnumDisplayNames.ConcentrationUnitFor(_model.CurveFilterModel.FilteredCurves));
        }

        public string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            return CommonDisplayNames.FindColumnHeadingToolTip(pointSource);
        }

        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return CommonDisplayNames.FindMajorColumnHeading(pointSource);
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            // The unit is recomputed from the filtered curves on every call, so headings follow
            // the current filter.
            return FindMinorColumnHeading(pointSource, _model.TableModel.IsNormalized, _model.TableModel.IsSlope, EnumDisplayNames.ConcentrationUnitFor(_model.CurveFilterModel.FilteredCurves));
        }

        private static string FindMinorColumnHeading(ICurvePointSource source, bool isNormalized, bool isSlope, string concentrationUnit)
        {
            // Trace: a MeasuredResponseSource with isSlope true and isNormalized false gives
            // "Slope (RU/s)" with no unit suffix, because it is neither in SourcesWithUnit nor an
            // inject variable.
            return (FindConcentrationMinorColumnHeading(source.GetType(), isNormalized, isSlope) ?? CommonDisplayNames.FindMinorColumnHeading(source)) + ConcentrationUnit(source, concentrationUnit);
        }

        public static string FindConcentrationMinorColumnHeading(Type sourceType, bool isNormalized, bool isSlope)
        {
            // Measured response is the only heading that depends on the normalization and slope
            // flags, so it is handled before the fixed table.
            if (sourceType == typeof (MeasuredResponseSource))
                return MeasuredResponseHeader(isNormalized, isSlope);
            string result;
            // Null tells the caller to use the common display names.
            return Headings.TryGetValue(sourceType, out result) ? result : null;
        }

        private static string MeasuredResponseHeader(bool isNormalized, bool isSlope)
        {
            return isSlope
                       ? isNormalized ? "Normalized slope (RU/s)" : "Slope (RU/s)"
                       : isNormalized ? "Normalized response (RU)" : "Response (RU)";
        }

        private static string ConcentrationUnit(ICurvePointSource source, string concentrationUnit)
        {
            if (SourcesWithUnit.Contains(source.GetType()))
                return UnitString(concentrationUnit);
            // Inject variable columns get the unit only when the variable they show is the
            // concentration.
            var s=source as InjectVariableSource;
            return s!=null && s.InjectVariable == InjectVariableType.Concentration
                ? UnitString(concentrationUnit)
                : "";
        }

        private static string UnitString(string unit)
        {
            // A null or empty unit yields no suffix at all rather than empty parentheses.
            return string.IsNullOrEmpty(unit) ? "" : " (" + unit + ")";
        }

        public static string Format(ICurveModel curve, CurveSourceColumnModel column)
        {
            return FindFormatter(column.Source)(column.CellValueProvider(curve));
        }

        public static CellFormatter FindFormatter(ICurvePointSource source)
        {
            return IgnoreNull(FindFormatterPrivate(source));
        }

        private static CellFormatter IgnoreNull(CellFormatter formatter)
        {
            // Null values show as an empty string, so the wrapped formatter is never called with
            // null.
            return v => v == null ? "" : formatter(v);
        }

        private static CellFormatter FindFormatterPrivate(ICurvePointSource source)
        {
            return v => CurvePointSourceDisplayValues.TableDisplayValueForSource(v, source);
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            // Joined with a space even when the major heading is empty.
            return FindMajorColumnHeading(pointSource)+" "+ FindMinorColumnHeading(pointSource);
        }
    }
}
