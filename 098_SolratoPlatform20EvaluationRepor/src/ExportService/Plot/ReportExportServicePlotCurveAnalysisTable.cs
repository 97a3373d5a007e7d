/*
 * Converts the curve analysis state of a plot view model into report tables attached to a plot
 * report. AddTables checks the analysis mode, sets the PLA and EC50 flags on the report, and for
 * the active mode appends a settings table and then a results table to plotReport.Tables. Each
 * table builder follows the same sequence: build the base columns, append optional columns when
 * the model's Any* flags are set, register the columns, order the model's items with the model's
 * own table Sort, then emit one row per item whose cells line up with the columns. Numeric cells
 * pass through ConvertInfinityAndNaNToNull, so non-finite values become empty cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot {
    /// <summary>
    ///     Curve Analysis tables for plot report.
    /// </summary>
    internal static class ReportExportServicePlotCurveAnalysisTable {
        #region Public member

        /// <summary>
        ///     Add PLA or EC50 tables.
        /// </summary>
        /// <param name="viewModel">Plot view model.</param>
        /// <param name="plotReport">Plot report.</param>
        internal static void AddTables(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport) {
            // Both flags come from the same mode value, so at most one of them is true. If the
            // mode is neither PLA nor EC50, both stay false and no table is added.
            plotReport.PlaIsActive =
                viewModel.Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Pla;

            plotReport.Ec50IsActive =
                viewModel.Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Ec50;

            // The settings table is added before the results table, so the report's Tables list
            // holds settings first and results second for the active mode.
            if (viewModel.Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Pla) {
                AddPlaSettingTable(viewModel, plotReport);
                AddPlaResultTable(viewModel, plotReport);
            }

            // This is a separate if rather than an else, but the mode cannot equal both values, so
            // at most one of the two branches runs per call.
            if (viewModel.Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Ec50) {
                AddEc50SettingTable(viewModel, plotReport);
                AddEc50ResultTable(viewModel, plotReport);
            }
        }

        #endregion

        #region Private member
        
        /// <summary>
        ///     Get digit format.
        /// </summary>
        private static ReportNumberFormat DigitFormat => ReportNumberFormat.ThreeDigitsFixedPointOrScientific;

        /// <summary>
        ///     Add EC50 result table.
        /// </summary>
        /// <param name="viewModel">Plot view model.</param>
        /// <param name="plotReport">Plot report.</param>
        private static void AddEc50ResultTable(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            // The table is built from the EC50 model's results only. The row cells depend on the
            // model's AnyDetailedConfidenceInterval and AnyDetailedFitMessage flags being the same
            // here as when the columns are declared.
            var model = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;

            // Get table
            var table = new ReportTable("EC50 results");

            // Add columns
            var columns = new List<ReportTableColumn>
            {
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Group"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Control"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Sample"),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                    header: "Relative potency")
            };

            // The confidence columns are added for every row or for none, so the table stays
            // rectangular. With both flags true the columns are Group, Control, Sample, Relative
            // potency, low, high and Fit message (7). With only the fit message flag true there
            // are 5.
            if (model.AnyDetailedConfidenceInterval)
            {
                columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, "", "95% confidence low"));
                columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, "", "95% confidence high"));
            }

            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", "Fit message"));
            }

            // Columns are registered before any row is added. Each row must supply exactly one
            // cell per column, in this order.
            table.Grid.AddColumns(columns);

            // Sort
            var ec50ResultModels = model.AllResults.Cast<ICurveAnalysisPointSource>().ToList();

            // The loop below iterates this same list, so rows appear in whatever order Sort leaves
            // it. The list is typed as ICurveAnalysisPointSource for Sort and cast back in the
            // loop. Cast throws InvalidCastException when it reaches an item that is not an
            // Ec50ResultModel.
            model.ResultTable.Sort(ec50ResultModels);

            // Add rows
            foreach (var resultModel in ec50ResultModels.Cast<Ec50ResultModel>())
            {
                // The Id joins group, control and sample names with single spaces. For example,
                // group "G1", control "Ref" and sample "S1" give "G1 Ref S1".
                var row = new ReportTableRow
                {
                    Id = resultModel.GroupName + " " + resultModel.ControlName + " " + resultModel.NonControlName
                };

                row.AddCell(new ReportTableCellValueText(resultModel.GroupName));
                row.AddCell(new ReportTableCellValueText(resultModel.ControlName));
                row.AddCell(new ReportTableCellValueText(resultModel.NonControlName));
                // A NaN or infinite potency becomes null, so the cell is created without a numeric
                // value.
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.RelativePotency)));

                // This uses the same flag that added the confidence columns, so these two cells
                // fill exactly the low and high columns. If they were added without the columns,
                // Fit message would shift out of place.
                if (model.AnyDetailedConfidenceInterval)
                {
                    row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.LowerConfidenceInterval)));
                    row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.UpperConfidenceInterval)));
                }

                // This must stay last because the fit message column is appended after every other
                // column.
                if (model.AnyDetailedFitMessage)
                {
                    row.AddCell(new ReportTableCellValueText(resultModel.FitMessage));
                }

                // Rows are added one per result. An empty AllResults yields a table with headers
                // only.
                table.Grid.AddRow(row);
            }

            // Add table
            plotReport.Tables.Add(table);
        }

        /// <summary>
        ///     Add EC50 setting table.
        /// </summary>
        /// <param name="viewModel">Plot view model.</param>
        /// <param name="plotReport">Plot report.</param>
        private static void AddEc50SettingTable(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            // Rows come from the curve models of every group in the EC50 model, not from its
            // results.
            var model = viewModel.Model.CurveAnalysisSettingsModel.Ec50Model;

            // Get table
            var table = new ReportTable("EC50 settings and parameters");

            // Add columns
            var columns = new List<ReportTableColumn>
            {
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "", header: Ec50SettingsTableRowViewModel.GroupHeader),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "", header: Ec50SettingsTableRowViewModel.CurveHeader),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat,                      topHeader: "", header: Ec50SettingsTableRowViewModel.Ec50Header),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat,                      topHeader: "", header: Ec50SettingsTableRowViewModel.LowerAsymptoteHeader),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat,                      topHeader: "", header: Ec50SettingsTableRowViewModel.UpperAsymptoteHeader),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat,                      topHeader: "", header: Ec50SettingsTableRowViewModel.HillCoefficientHeader),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat,                      topHeader: "", header: Ec50SettingsTableRowViewModel.Chi2Header),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "", header: Ec50SettingsTableRowViewModel.FunctionHeader)
            };

            // Unlike the EC50 result table, there is no confidence interval option here. Only the
            // fit message column is optional.
            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "", Ec50SettingsTableRowViewModel.FitMessageHeader));
            }

            // Eight fixed columns are registered, plus the optional Fit message column.
            table.Grid.AddColumns(columns);

            // Sort
            var ec50CurveModels = model.Groups.SelectMany(g => g.AllUniqueCurveModels).Cast<ICurveAnalysisPointSource>().ToList();

            // AllUniqueCurveModels is flattened across all groups before sorting, so Sort sees
            // every curve at once and can interleave groups. Each item must be an Ec50CurveModel
            // or the Cast in the loop throws.
            model.SettingsTable.Sort(ec50CurveModels);

            // Add rows
            foreach (var curveModel in ec50CurveModels.Cast<Ec50CurveModel>())
            {
                // The Id is built from the curve name twice and does not include the group name.
                // For example, name "C1" gives "C1 C1".
                var row = new ReportTableRow {Id = curveModel.Name + " " + curveModel.Name};

                row.AddCell(new ReportTableCellValueText(curveModel.GroupName));
                row.AddCell(new ReportTableCellValueText(curveModel.Name));
                // The cells map to the headers in declaration order: InflectionPoint under the
                // EC50 header, Rlo and Rhi under the lower and upper asymptote headers, A2 under
                // the Hill coefficient header, then Chi2.
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(curveModel.InflectionPoint)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(curveModel.Rlo)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(curveModel.Rhi)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(curveModel.A2)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(curveModel.Chi2)));
                // ModelUsed is written as text under the function header. The fit message, if
                // enabled, follows it as the ninth cell.
                row.AddCell(new ReportTableCellValueText(curveModel.ModelUsed));

                if (model.AnyDetailedFitMessage)
                {
                    row.AddCell(new ReportTableCellValueText(curveModel.FitMessage));
                }

                table.Grid.AddRow(row);
            }

            // Add table
            plotReport.Tables.Add(table);
        }

        /// <summary>
        ///     Add PLA result table.
        /// </summary>
        /// <param name="viewModel">Plot view model.</param>
        /// <param name="plotReport">Plot report.</param>
        private static void AddPlaResultTable(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            // The PLA result table has the same first four columns and optional confidence columns
            // as the EC50 result table, plus seven slope and R² columns.
            var model = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;
            
            // Get table
            var table = new ReportTable("PLA results");

            // Add columns
            var columns = new List<ReportTableColumn>
            {
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Group"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Control"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Sample"),
                new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                    header: "Relative potency")
            };

            // As in the EC50 result table, this flag controls both the columns here and the two
            // cells in each row.
            if (model.AnyDetailedConfidenceInterval)
            {
                columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                    header: "95% confidence low"));
                columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                    header: "95% confidence high"));
            }

            // These seven columns are always present and sit after the optional confidence
            // columns. With no optional flags the table has 11 columns, and with both flags it has
            // 14.
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Common slope"));
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Common R\u00b2"));
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Control slope"));
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Sample slope"));
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Control R\u00b2"));
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Sample R\u00b2"));
            columns.Add(new ReportTableColumn(ReportTableColumnType.Number, DigitFormat, topHeader: "",
                header: "Slope ratio S/C"));

            // Fit message is the last column, after Slope ratio S/C.
            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber,
                    topHeader: "", header: "Fit message"));
            }

            table.Grid.AddColumns(columns);

            // Sort
            var plaResultModels = model.AllResults.Cast<ICurveAnalysisPointSource>().ToList();

            // Rows follow the order Sort leaves in this list. Every item must be a PlaResultModel
            // for the Cast in the loop to succeed.
            model.ResultTable.Sort(plaResultModels);

            // Add rows
            foreach (var resultModel in plaResultModels.Cast<PlaResultModel>())
            {
                // The Id has the same group, control and sample format as in the EC50 result
                // table.
                var row = new ReportTableRow
                {
                    Id = resultModel.GroupName + " " + resultModel.ControlName + " " + resultModel.NonControlName
                };

                row.AddCell(new ReportTableCellValueText(resultModel.GroupName));
                row.AddCell(new ReportTableCellValueText(resultModel.ControlName));
                row.AddCell(new ReportTableCellValueText(resultModel.NonControlName));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.RelativePotency)));

                // These two cells must be added before the slope cells to line up with the column
                // order declared above.
                if (model.AnyDetailedConfidenceInterval)
                {
                    row.AddCell(
                        new ReportTableCellValueDouble(
                            ConvertInfinityAndNaNToNull(resultModel.LowerConfidenceInterval)));
                    row.AddCell(
                        new ReportTableCellValueDouble(
                            ConvertInfinityAndNaNToNull(resultModel.UpperConfidenceInterval)));
                }

                // The cell order must match the column order: common slope, common R², control
                // slope, sample slope, control R², sample R², slope ratio. Note that both slopes
                // come before both R² values.
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.CommonSlope)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.CommonR2)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.ControlSlope)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.SampleSlope)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.ControlR2)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.SampleR2)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(resultModel.SlopeRatio)));

                // Added last, matching the Fit message column appended last.
                if (model.AnyDetailedFitMessage)
                {
                    row.AddCell(new ReportTableCellValueText(resultModel.FitMessage));
                }

                table.Grid.AddRow(row);
            }

            // Add table
            plotReport.Tables.Add(table);
        }

        /// <summary>
        ///     Add PLA setting table.
        /// </summary>
        /// <param name="viewModel">Plot view model.</param>
        /// <param name="plotReport">Plot report.</param>
        private static void AddPlaSettingTable(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            // Each row of this table is one PLA group's settings, taken directly from the model's
            // Groups.
            var model = viewModel.Model.CurveAnalysisSettingsModel.PlaModel;

            // Get table
            var table = new ReportTable("PLA settings");

            // Add columns
            var columns = new List<ReportTableColumn>
            {
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, topHeader: "",
                    header: "Group"),
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.OneDecimal, topHeader: "",
                    header: "Low"),
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.OneDecimal, topHeader: "",
                    header: "High"),
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.OneDecimal, topHeader: "",
                    header: "Low (%)"),
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.OneDecimal, topHeader: "",
                    header: "High (%)")
            };

            // This is the only optional column in the settings table.
            if (model.AnyDetailedFitMessage)
            {
                columns.Add(new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber,
                    topHeader: "", header: "Fit message"));
            }

            // Five fixed columns are registered, all limits with one decimal place, plus the
            // optional Fit message.
            table.Grid.AddColumns(columns);

            // Sort
            var plaSettingsModels = model.Groups.Cast<ICurveAnalysisPointSource>().ToList();

            // Groups is sorted as a flat list. Each group must be a PlaSettingsModel for the Cast
            // in the loop to succeed.
            model.SettingsTable.Sort(plaSettingsModels);

            // Add rows
            foreach (var settingsModel in plaSettingsModels.Cast<PlaSettingsModel>())
            {
                // The Id is just the group name, so two groups with the same name get the same Id.
                var row = new ReportTableRow
                {
                    Id = settingsModel.Name
                };

                row.AddCell(new ReportTableCellValueText(settingsModel.Name));
                // The absolute limits fill the Low and High columns. LowerLimit and UpperLimit
                // fill the Low (%) and High (%) columns that follow.
                row.AddCell(
                    new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(settingsModel.AbsoluteLowerLimit)));
                row.AddCell(
                    new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(settingsModel.AbsoluteUpperLimit)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(settingsModel.LowerLimit)));
                row.AddCell(new ReportTableCellValueDouble(ConvertInfinityAndNaNToNull(settingsModel.UpperLimit)));

                if (model.AnyDetailedFitMessage)
                {
                    // Added after the four limit cells to match the Fit message column appended
                    // last.
                    row.AddCell(new ReportTableCellValueText(settingsModel.FitMessage));
                }

                // One row is added per group. With no groups the table keeps only its headers.
                table.Grid.AddRow(row);
            }

            // Add table
            plotReport.Tables.Add(table);
        }

        /// <summary>
        ///     Convert infinity and NaN to null.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>Double or null.</returns>
        public static double? ConvertInfinityAndNaNToNull(double value) {
            // IsInfinity covers both positive and negative infinity. For example, 1.0/0.0 and
            // double.NaN both return null, while 0.0 and -2.5 come back unchanged.
            return double.IsInfinity(value) || double.IsNaN(value) ? null : value;
        }

        #endregion
    }
}
