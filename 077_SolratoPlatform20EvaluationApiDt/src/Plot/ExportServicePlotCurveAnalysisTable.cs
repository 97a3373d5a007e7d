/*
 * Builds export tables from a plot's curve analysis settings and appends them to an evaluation
 * item's table list. AddTables reads the curve analysis mode. In PLA mode it adds one result
 * table. In EC50 mode it adds a settings-and-parameters table first and then a results table, so
 * their order in Tables follows the call order. Each builder defines its columns, adds optional
 * columns when the model flags any detailed confidence interval or fit message, and sorts its row
 * sources with the model's table sort. It then writes one row per source, with cells in the same
 * order as the columns. ConvertInfinityAndNaNToNull turns non-finite numbers into null cells.
 */
namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
    using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
    using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
    using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

    /// <summary>
    /// The export service plot curve analysis table.
    /// </summary>
    internal static class ExportServicePlotCurveAnalysisTable
    {
        /// <summary>
        /// The add tables.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="evalItem">The eval item.</param>
        internal static void AddTables(PlotViewModel viewModel, EvaluationItem evalItem)
        {
            // The two mode checks are separate ifs, but one mode value can match at most one of
            // them. A mode that is neither Pla nor Ec50 adds no table at all.
            if (viewModel.Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Pla)
            {
                // Relative potency results would go first in export
                AddPlaResultTable(viewModel, evalItem);
            }

            // The settings table is added before the results table, so it comes earlier in
            // evalItem.Tables.
            if (viewModel.Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Ec50)
            {
                // EC50 settings and parameters go first in export
                AddEc50SettingTable(viewModel, evalItem);

                // EC50 results go second in export
                AddEc50ResultTable(viewModel, evalItem);
            }
        }

        /// <summary>
        /// Gets the digit format.
        /// </summary>
        private static NumberFormat DigitFormat => NumberFormat.ThreeDigitsFixedPointOrScientific;

        /// <summary>
        /// The add Ec50 result table.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="evalItem">The eval item.</param>
        private static void AddEc50ResultTable(PlotViewModel viewModel, EvaluationItem evalItem)
        {
            // Only the EC50 sub-model is read here; the PLA sub-model is not touched.
            var model = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;
            // The title passed here is the only thing that tells this table apart from the other
            // tables added to the same evaluation item.
            var table = new Table("EC50 results");

            // Add columns
            var columns = new List<TableColumn>
            {
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Group"),
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Control"),
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Sample"),
                new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Relative potency")
            };

            // The same flag is checked again for each row below. Column count and cell count only
            // match because both places test it, so changing one test without the other shifts
            // every later cell under the wrong header.
            if (model.AnyDetailedConfidenceInterval)
            {
                columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "95% confidence low"));
                columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "95% confidence high"));
            }

            // When no result carries a detailed fit message, the fit message column is left out
            // entirely rather than exported empty.
            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Fit message"));
            }

            // All columns are registered before any row is added, so each row's cells line up with
            // them by position.
            table.Grid.AddColumns(columns);

            // Create table rows
            var resultSources = model.AllResults.Cast<ICurveAnalysisPointSource>().ToList();

            // The return value of Sort is not used. The rows are written in whatever order
            // resultSources holds after this call, and the cast to ICurveAnalysisPointSource above
            // is what lets the list be passed to Sort.
            model.ResultTable.Sort(resultSources);
            // Cast is lazy, so an element that is not an Ec50ResultModel throws
            // InvalidCastException inside the foreach, not on this line.
            var rows = resultSources.Cast<Ec50ResultModel>();

            foreach (var row in rows)
            {
                // The Id joins group, control and sample names with single spaces. For example,
                // group "G1", control "C" and sample "S2" give "G1 C S2".
                var tableRow = new TableRow
                {
                    Id = row.GroupName + " " + row.ControlName + " " + row.NonControlName
                };
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.GroupName));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.ControlName));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.NonControlName));
                // A relative potency of NaN or ±Infinity becomes a null cell instead of a
                // non-finite number.
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.RelativePotency)));

                // This mirrors the column check above, adding the low and high bounds in the same
                // order as their headers.
                if (model.AnyDetailedConfidenceInterval)
                {
                    tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.LowerConfidenceInterval)));
                    tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.UpperConfidenceInterval)));
                }

                // This mirrors the fit message column check, so the message is always the last
                // cell when the column exists.
                if (model.AnyDetailedFitMessage)
                {
                    tableRow.AddCell(TableCellFactory.CreateCellValue(row.FitMessage));
                }

                table.Grid.AddRow(tableRow);
            }

            // The table is attached only after all rows are filled. An empty AllResults still adds
            // a table with headers and no rows.
            evalItem.Tables.Add(table);
        }

        /// <summary>
        /// Adds an EC50 settings <see cref="Table" /> to the <see cref="EvaluationItem" />.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="evalItem">The eval item.</param>
        private static void AddEc50SettingTable(PlotViewModel viewModel, EvaluationItem evalItem)
        {
            // This builds one row per unique curve rather than per control/sample pair, so it has
            // no confidence interval columns.
            var model = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;
            var table = new Table("EC50 settings and parameters");

            // Add columns
            var columns = new List<TableColumn>
            {
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, Ec50SettingsTableRowViewModel.GroupHeader),
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, Ec50SettingsTableRowViewModel.CurveHeader),
                new TableColumn(
                    TableColumnType.Number,
                    DigitFormat,
                    string.Empty,
                    Ec50SettingsTableRowViewModel.Ec50Header),
                new TableColumn(
                    TableColumnType.Number,
                    DigitFormat,
                    string.Empty,
                    Ec50SettingsTableRowViewModel.LowerAsymptoteHeader),
                new TableColumn(
                    TableColumnType.Number,
                    DigitFormat,
                    string.Empty,
                    Ec50SettingsTableRowViewModel.UpperAsymptoteHeader),
                new TableColumn(
                    TableColumnType.Number,
                    DigitFormat,
                    string.Empty,
                    Ec50SettingsTableRowViewModel.HillCoefficientHeader),
                new TableColumn(
                    TableColumnType.Number,
                    DigitFormat,
                    string.Empty,
                    Ec50SettingsTableRowViewModel.Chi2Header),
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, Ec50SettingsTableRowViewModel.FunctionHeader)
            };

            // The fit message column here depends only on AnyDetailedFitMessage, with no condition
            // on confidence intervals.
            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, Ec50SettingsTableRowViewModel.FitMessageHeader));
            }

            table.Grid.AddColumns(columns);

            // Create table rows
            var resultSources = model.Groups.SelectMany(g => g.AllUniqueCurveModels).Cast<ICurveAnalysisPointSource>().ToList();

            // The sources were flattened from every group's AllUniqueCurveModels. They are ordered
            // by the settings table's sort, not the result table's.
            model.SettingsTable.Sort(resultSources);
            var rows = resultSources.Cast<Ec50CurveModel>();

            foreach (var row in rows)
            {
                // The Id is the group name and curve name joined by a space, for example "G1 Curve
                // A".
                var tableRow = new TableRow { Id = row.GroupName + " " + row.Name };
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.GroupName));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.Name));
                // The cells map by position to the headers. InflectionPoint goes under the EC50
                // header, Rlo and Rhi under the lower and upper asymptote, A2 under the Hill
                // coefficient, and then Chi2.
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.InflectionPoint)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.Rlo)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.Rhi)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.A2)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.Chi2)));
                // ModelUsed fills the String column with the function header and is passed through
                // without the non-finite conversion.
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.ModelUsed));

                if (model.AnyDetailedFitMessage)
                {
                    tableRow.AddCell(TableCellFactory.CreateCellValue(row.FitMessage));
                }

                table.Grid.AddRow(tableRow);
            }

            evalItem.Tables.Add(table);
        }

        /// <summary>
        /// Adds an PLA result <see cref="Table" /> to the <see cref="EvaluationItem" />.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="evalItem">The eval item.</param>
        private static void AddPlaResultTable(PlotViewModel viewModel, EvaluationItem evalItem)
        {
            // The PLA sub-model is used here; its result rows pair a control with a sample like
            // the EC50 results.
            var model = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;
            var table = new Table("PLA results");

            // Add columns
            var columns = new List<TableColumn>
            {
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Group"),
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Control"),
                new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Sample"),
                new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Relative potency")
            };

            if (model.AnyDetailedConfidenceInterval)
            {
                columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "95% confidence low"));
                columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "95% confidence high"));
            }

            // These seven slope and R² columns are always present. They sit between the optional
            // confidence columns and the optional fit message column.
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Common slope"));
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Common R²"));
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Control slope"));
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Sample slope"));
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Control R²"));
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Sample R²"));
            columns.Add(new TableColumn(TableColumnType.Number, DigitFormat, string.Empty, "Slope ratio S/C"));

            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new TableColumn(TableColumnType.String, NumberFormat.ThreeDigitsFixedPointOrScientific, string.Empty, "Fit message"));
            }

            table.Grid.AddColumns(columns);

            // Create table rows
            var resultSources = model.AllResults.Cast<ICurveAnalysisPointSource>().ToList();

            // As in the EC50 results, the row order is whatever resultSources holds after the
            // model's ResultTable sort.
            model.ResultTable.Sort(resultSources);
            // Elements that are not PlaResultModel throw InvalidCastException when the foreach
            // enumerates them.
            var rows = resultSources.Cast<PlaResultModel>();

            foreach (var row in rows)
            {
                // The Id uses the same group, control and sample format as the EC50 result rows.
                var tableRow = new TableRow
                {
                    Id = row.GroupName + " " + row.ControlName + " " + row.NonControlName
                };
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.GroupName));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.ControlName));
                tableRow.AddCell(TableCellFactory.CreateCellValue(row.NonControlName));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.RelativePotency)));

                // This mirrors the confidence interval column check, so the cell positions stay
                // aligned with the headers.
                if (model.AnyDetailedConfidenceInterval)
                {
                    tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.LowerConfidenceInterval)));
                    tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.UpperConfidenceInterval)));
                }
                
                // These seven cells follow the column order exactly: common slope, common R²,
                // control slope, sample slope, control R², sample R², then the slope ratio.
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.CommonSlope)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.CommonR2)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.ControlSlope)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.SampleSlope)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.ControlR2)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.SampleR2)));
                tableRow.AddCell(TableCellFactory.CreateCellValue(ConvertInfinityAndNaNToNull(row.SlopeRatio)));

                // The fit message stays the last cell, matching the conditional last column.
                if (model.AnyDetailedFitMessage)
                {
                    tableRow.AddCell(TableCellFactory.CreateCellValue(row.FitMessage));
                }

                table.Grid.AddRow(tableRow);
            }

            // The PLA table is the only table added in PLA mode.
            evalItem.Tables.Add(table);
        }

        /// <summary>
        /// Convert double.PositiveInfinity, double.NegativeInfinity and double.NaN to null, 
        /// and leave the original value when it is not Infinity or NaN.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The value, or null when it is Infinity or NaN.</returns>
        public static double? ConvertInfinityAndNaNToNull(double value)
        {
            // IsInfinity catches both positive and negative infinity, and NaN is tested
            // separately. For example, 1.0/0.0 and 0.0/0.0 both give null.
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                return null;
            }

            // Finite values such as 2.5 or -0.003 are returned unchanged, converted implicitly to
            // double?.
            return value;
        }
    }
}
