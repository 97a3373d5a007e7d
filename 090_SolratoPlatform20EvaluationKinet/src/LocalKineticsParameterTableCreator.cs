/*
 * Builds a per-curve parameter table from a fit model: one row per included sample curve, with a
 * curve label column followed by a value column for each shown template parameter and, for local
 * or global parameters, a T-value column. Create starts with empty column and row lists and fills
 * them only when the fit results are valid, so an invalid fit gives a table with no columns or
 * rows. Columns are added only while the first included curve is processed, and later curves only
 * append cells in the same parameter order, so cells line up with headers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class LocalKineticsParameterTableCreator
    {
        private readonly FitModel _fitModel;

        public LocalKineticsParameterTableCreator(FitModel fitModel)
        {
            _fitModel = fitModel;
        }

        public SeriesParameterTableViewModel Create(string topHeaderText, SelectableCurves curves)
        {
            var columns = new List<SeriesParameterTableColumnViewModel>();
            var rows = new List<SeriesParameterTableRowViewModel>();
            if (_fitModel.Results.IsValid)
            {
                CreateLocalParameterTable(columns, rows);
            }

            return new SeriesParameterTableViewModel(topHeaderText, columns, rows, curves);
        }

        private void CreateLocalParameterTable(ICollection<SeriesParameterTableColumnViewModel> columns, ICollection<SeriesParameterTableRowViewModel> rows)
        {
            var firstCurve = true;
            // Curves whose markers are not included get no row; if none are included, the table
            // also gets no columns, since columns are created only inside this loop.
            var includedCurves = _fitModel.Series.SampleCurves.Where(c => c.Markers.Included);
            foreach (var curve in includedCurves)
            {
                // Headers are created from the first included curve only. This stays aligned
                // because the number of cells a parameter adds depends on the template parameter,
                // not on the curve: one value cell, plus one T cell for local or global
                // parameters.
                if (firstCurve)
                {
                    columns.Add(new SeriesParameterTableColumnViewModel("Curve", columns.Count, false));
                }

                // Row label built from the cycle number and the curve name, e.g. cycle 3 gives
                // "#3: " followed by the name.
                var row = new List<object> { string.Format(NumberFormatInfo.CurrentInfo, "#{0}: {1}", curve.CurveOrigin.CycleNumber, CurveIdentifierStringProvider.CurveName(curve)) };
                foreach (var templateParameter in _fitModel.Settings.TemplateParameters)
                {
                    // Parameters for which HasSameValueForAllCurves returns true get neither a
                    // column nor a cell for any curve.
                    if (!_fitModel.HasSameValueForAllCurves(templateParameter))
                    {
                        var parameterNames = GetParameterNames(templateParameter, curve);
                        var parameterValues = new List<string>();
                        var parameterTValues = new List<string>();
                        GetParameterValuesAndTvalues(parameterNames, curve.CurveKey, parameterValues, templateParameter, parameterTValues);
                        AddValue(columns, firstCurve, templateParameter, row, parameterValues);

                        // Must use the same condition as GetParameterValuesAndTvalues, which fills
                        // the T-value list only for local or global parameters.
                        if (templateParameter.IsLocal || templateParameter.IsGlobal)
                        {
                            AddTvalue(columns, firstCurve, templateParameter, row, parameterTValues);
                        }
                    }
                }

                rows.Add(new SeriesParameterTableRowViewModel(row.ToArray(), false, curve));
                firstCurve = false;
            }
        }

        private static void AddTvalue(ICollection<SeriesParameterTableColumnViewModel> columns, bool firstCurve, TemplateParameterItem templateParameter, ICollection<object> row, IEnumerable<string> parameterTValues)
        {
            if (firstCurve)
            {
                columns.Add(new SeriesParameterTableColumnViewModel("T(" + templateParameter.Name + ")", columns.Count, true));
            }

            // All T-values of the parameter share one cell, joined by two spaces; values "a" and
            // "b" become "a  b".
            row.Add(string.Join("  ", parameterTValues));
        }

        private static void AddValue(ICollection<SeriesParameterTableColumnViewModel> columns, bool firstCurve, TemplateParameterItem templateParameter, ICollection<object> row, IEnumerable<string> parameterValues)
        {
            if (firstCurve)
            {
                columns.Add(new SeriesParameterTableColumnViewModel(templateParameter.NameAndUnit, columns.Count, true));
            }

            // Values from several sub-injections go into one cell, joined by two spaces.
            row.Add(string.Join("  ", parameterValues));
        }

        /// <summary>
        /// Looks up each name in the fit results under the curve key's string form, formatting
        /// values with the template's format and T-values with the T-value format. For parameters
        /// that are neither local nor global, the T-value list stays empty.
        /// </summary>
        private void GetParameterValuesAndTvalues(IEnumerable<string> parameterNames, IKey curveKey, ICollection<string> parameterValues, TemplateParameterItem templateParameter, ICollection<string> parameterTValues)
        {
            foreach (var parameterName in parameterNames)
            {
                var parameter = _fitModel.Results.GetParameter(curveKey.AsString(), parameterName);
                parameterValues.Add(ParameterFormatter.Format(parameter.Value, templateParameter.Format));
                if (templateParameter.IsLocal || templateParameter.IsGlobal)
                {
                    parameterTValues.Add(ParameterFormatter.Format(parameter.Tvalue, ParameterFormat.Tvalue));
                }
            }
        }

        /// <summary>
        /// Parameters whose injection setting is not Always get one name per sub-injection counted
        /// with the ForAnalysis filter, numbered from 1; name "P" with two sub-injections gives
        /// "P#1" and "P#2". A count of zero gives no names, so that parameter's cells are empty.
        /// </summary>
        private static IEnumerable<string> GetParameterNames(TemplateParameterItem templateParameter, KinCurveModel curve)
        {
            var parameterNames = new List<string>();
            if (templateParameter.Injection != ParameterInjection.Always)
            {
                var subInjectionCount = curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis);
                for (var i = 1; i <= subInjectionCount; i++)
                {
                    // Invariant culture keeps the index digits independent of the user's culture,
                    // so the name matches the result key.
                    parameterNames.Add(templateParameter.Name + '#' + i.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                parameterNames.Add(templateParameter.Name);
            }

            return parameterNames;
        }
    }
}
