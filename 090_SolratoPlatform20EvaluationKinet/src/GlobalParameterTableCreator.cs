/*
 * Builds a two-column table of fitted values that are shared by every curve of a fit model, for
 * display next to the series parameter tables. Create always returns the two columns and fills the
 * rows only when the fit results are valid and an included curve exists. Row order is fixed: one
 * value row per shared parameter, the Chi² row, one T-value row per parameter in the same order,
 * then the U-value row when a U-value exists. Each parameter value is read through the callback
 * using one included curve, since the values are the same on all curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class GlobalParameterTableCreator
    {
        private readonly FitModel _fitModel;
        private readonly IGlobalParameterTableCreatorCallback _callback;

        public GlobalParameterTableCreator(FitModel fitModel, IGlobalParameterTableCreatorCallback callback)
        {
            _fitModel = fitModel;
            _callback = callback;
        }

        /// <summary>
        /// Returns a table whose two columns have empty headers, with the boolean set only on the
        /// second column; when results are invalid, the table has columns but no rows.
        /// </summary>
        public SeriesParameterTableViewModel Create(string topHeaderText)
        {
            var columns = new List<SeriesParameterTableColumnViewModel>
            {
                new SeriesParameterTableColumnViewModel(string.Empty, 0, false),
                new SeriesParameterTableColumnViewModel(string.Empty, 1, true)
            };

            var rows = new List<SeriesParameterTableRowViewModel>();

            if (_fitModel.Results.IsValid)
            {
                CreateGlobalParameterTable(rows);
            }

            return new SeriesParameterTableViewModel(topHeaderText, columns, rows, null);
        }

        private void CreateGlobalParameterTable(ICollection<SeriesParameterTableRowViewModel> rows)
        {
            // Any included curve will do because only parameters with the same value on all curves
            // are listed; with no included curve the table stays empty, and no Chi² or U-value row
            // is added either.
            var curve = _fitModel.Series.AnyIncludedCurve;
            if (curve == null)
            {
                return;
            }


            // Drift parameters that have only a single fit option are left out. The list is
            // materialized so the value rows and T-value rows below iterate the same parameters in
            // the same order. For example, ka and kd give ka, kd, Chi², T(ka), T(kd), U-value.
            var templateParameters = _fitModel.TemplateParametersWithSameValueForAllCurves
                .Where(t => !t.IsDriftWithSingleOption)
                .ToList();

            // Add rows for parameter values.
            foreach (var templateParameter in templateParameters)
            {
                AddValueRow(rows, templateParameter, curve);
            }

            AddChi2Row(rows);

            // Add rows for parameter Tvalues
            foreach (var templateParameter in templateParameters)
            {
                AddTvalueRow(rows, templateParameter, curve);
            }

            AddUValueRow(rows);
        }

        private void AddChi2Row(ICollection<SeriesParameterTableRowViewModel> rows)
        {
            // Chi² always uses the fitted-parameter format, regardless of the parameters' own
            // formats.
            var chi2 = ParameterFormatter.Format(_fitModel.Results.Chi2, ParameterFormat.Fitted);

            rows.Add(new SeriesParameterTableRowViewModel(new object[] { "Chi² (RU²)", chi2 }, false));
        }

        private void AddUValueRow(ICollection<SeriesParameterTableRowViewModel> rows)
        {
            var uValueTimes100 = _fitModel.Results.UValueTimes100;
            // A null U-value adds no row, so the table then ends with the last T-value row.
            if (uValueTimes100 == null)
            {
                return;
            }

            // The stored number is already the U-value times 100 and is shown as a whole number
            // without further scaling.
            var uValue = Common.Formatting.Formatter.FormatInteger(uValueTimes100.Value);

            rows.Add(new SeriesParameterTableRowViewModel(new object[] { "U-value", uValue }, false));
        }

        private void AddValueRow(ICollection<SeriesParameterTableRowViewModel> rows, TemplateParameterItem templateParameter, KinCurveModel curve)
        {
            // The value is formatted with the parameter's own format. The callback is queried
            // again for the same curve and parameter when the T-value row is built.
            var value = ParameterFormatter.Format(_callback.GetGlobalParameter(curve, templateParameter).Value, templateParameter.Format);

            const string suffix = "k";
            // Despite the constant's name, this tests the start of the name, ignoring case, so
            // "ka" and "KD" are bold while "Rmax" is not.
            var bold = templateParameter.Name.StartsWith(suffix, StringComparison.OrdinalIgnoreCase);

            rows.Add(new SeriesParameterTableRowViewModel(new object[] { templateParameter.NameAndUnit, value }, bold));
        }

        private void AddTvalueRow(ICollection<SeriesParameterTableRowViewModel> rows, TemplateParameterItem templateParameter, KinCurveModel curve)
        {
            // The row label uses the bare name without a unit, for example "T(ka)", while the
            // value row uses the name with its unit.
            var tValueName = string.Format("T({0})", templateParameter.Name);

            var tValue = ParameterFormatter.Format(_callback.GetGlobalParameter(curve, templateParameter).Tvalue, ParameterFormat.Tvalue);

            rows.Add(new SeriesParameterTableRowViewModel(new object[] { tValueName, tValue }, false));
        }
    }
}
