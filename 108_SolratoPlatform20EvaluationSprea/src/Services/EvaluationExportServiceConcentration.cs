/*
 * Writes one concentration evaluation item to a new spreadsheet worksheet. The optional parts are
 * a data grouping line with thumbnail images, and a fit parameter table; the concentration result
 * table is always written. The position for output is the base class's current anchor, and each
 * step advances it after writing, so the steps must run in the order ExportEvaluation calls them.
 * View model flags that are changed for the export are set back in finally blocks, so they are
 * reset even when a step throws. Table rows are filtered to the selected groups and sorted with
 * the dashboard table's current column sorters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.FitParameters;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal class EvaluationExportServiceConcentration : EvaluationExportServiceEvaluationItemBase
    {
        /// <summary>
        /// Scientific notation with three decimals, so four significant digits: 12340 is written as
        /// 1.234E+04.
        /// </summary>
        private const string FourDigitsFormat = "0.000E+00";

        public EvaluationExportServiceConcentration(IEvaluationExportImageCreator evaluationExportImageCreator)
            : base(evaluationExportImageCreator)
        {
        }

        public void ExportEvaluation(string itemName, EvaluationExportGxPMode exportGxPMode, EvaluationExportConcentrationModel exportSettings, ConcentrationViewModel viewModel, SpreadsheetWorkbook workbook)
        {
            try
            {
                // Curve markers come from the global assignment only while the export runs. The
                // finally block sets the flag back to false, not to whatever value it held before.
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

                var worksheet = AddWorksheet(itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook);

                // The grouping line and the thumbnails go together; both are left out when images
                // are not included.
                if (exportSettings.ImagesIncluded)
                {
                    AddGroupingInformation(viewModel, worksheet);
                    // After this call the anchor sits below the images, so the concentration table
                    // follows them.
                    CreateThumbnailImagesOverrideSettings(worksheet, exportSettings, viewModel);
                }

                AddConcentrationTableToWorksheet(worksheet, exportSettings, viewModel);

                if (exportSettings.IncludeParameters)
                {
                    AddParameterTable(worksheet, viewModel);
                }
            }
            finally
            {
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        private void AddGroupingInformation(ConcentrationViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data grouping");
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, viewModel.GroupingModeText);
            // Moves the anchor down two rows, one for the grouping line and one left empty before
            // the next part.
            AddCurrentAnchorIndex(2, 0);
        }

        private void CreateThumbnailImagesOverrideSettings(SpreadsheetWorksheet worksheet, EvaluationExportEvaluationItemBaseModel exportSettings, ConcentrationViewModel viewModel)
        {
            // The current view values are saved first so that the finally block can put them back
            // after the images are made.
            var isExcludedDataShown = viewModel.Model.GuiState.IsExcludedDataShown;
            var exportOnlySelected = viewModel.Model.ThumbnailSettingsModel.ExportOnlySelected;
            try
            {
                // The image pass shows excluded data only when the export settings ask for it,
                // whatever the view currently shows.
                viewModel.Model.GuiState.IsExcludedDataShown = exportSettings.IncludeExcludedData;
                viewModel.Model.ThumbnailSettingsModel.ExportOnlySelected = false;

                // The fixed legend key is appended after the selected group keys. It is therefore
                // always among the keys handed to image creation, even when no group is selected.
                var viewModelKeys = exportSettings.SelectedGroupKeys.Concat(new List<string> { "Legend_for_export_key" });

                CreateThumbnailImages(viewModel, exportSettings.ImageSize, exportSettings.IncludeExcludedData,
                    exportSettings.ImagePosition, exportSettings.ImagesPerRow, viewModelKeys, worksheet);
            }
            finally
            {
                viewModel.Model.GuiState.IsExcludedDataShown = isExcludedDataShown;
                viewModel.Model.ThumbnailSettingsModel.ExportOnlySelected = exportOnlySelected;
            }
        }

        private void AddConcentrationTableToWorksheet(SpreadsheetWorksheet worksheet, EvaluationExportEvaluationItemBaseModel exportSettings, ConcentrationViewModel viewModel)
        {
            // The All option exports every concentration column; any other option exports only the
            // table's ConcentrationColumns set.
            var concentrationColumns = exportSettings.TableColumnOption == ExportTableColumnOption.All ? viewModel.DashboardTableViewModel.Table.AllConcentrationColumns.ToArray() : viewModel.DashboardTableViewModel.Table.ConcentrationColumns.ToArray();

            var table = new SpreadsheetDataTable();

            table.AddColumns(concentrationColumns.Select(CreateColumn));
            table.AddRows(GetRows(viewModel, exportSettings, concentrationColumns));

            AddTableToWorksheet(worksheet, table);
            // The anchor moves down three rows more than the data rows, so a table with 10 rows
            // moves it down 13.
            AddCurrentAnchorIndex(3 + table.Rows.Count, 0);
        }

        private static SpreadsheetDataColumn CreateColumn(ConcentrationColumnViewModel concentrationColumn)
        {
            var columnSettings = ColumnSettingsConverter.ToDataColumnSettings(concentrationColumn.Model.Source.ValueFormatType);

            // A custom format, when present, takes the place of the built-in format for the
            // column.
            if (columnSettings.CustomFormat == null)
            {
                return new SpreadsheetDataColumn(columnSettings.DataType, concentrationColumn.MajorHeadingText, concentrationColumn.MinorHeadingText, columnSettings.BuiltInFormat);
            }

            return new SpreadsheetDataColumn(columnSettings.DataType, concentrationColumn.MajorHeadingText, concentrationColumn.MinorHeadingText, columnSettings.CustomFormat);
        }

        private static IEnumerable<object[]> GetRows(ConcentrationViewModel viewModel, EvaluationExportEvaluationItemBaseModel exportSettings, IReadOnlyCollection<ConcentrationColumnViewModel> concentrationColumns)
        {
            // This query is lazy. It is evaluated again for every point tested in the next line.
            var selectedGroups = viewModel.Model.ThumbnailGroups.Where(g => exportSettings.SelectedGroupKeys.Contains(g.GroupKey));
            // A point is kept when any selected group contains it and it is either included or
            // excluded data was requested. The rest are then put into the dashboard table's sort
            // order.
            var points = SortPoints(viewModel.DashboardTableViewModel.Table.AllRows.Select(row => row.Point).Where(p => selectedGroups.Any(g => g.Contains(p)) && (exportSettings.IncludeExcludedData || p.Included)), viewModel);

            var allRows = new List<object[]>();

            foreach (var point in points)
            {
                var rowData = new List<object>();

                foreach (var concentrationColumn in concentrationColumns)
                {
                    // If one cell's value fails, only that cell gets the spreadsheet error value;
                    // the other cells of the row are still filled.
                    try
                    {
                        rowData.Add(GetValue(concentrationColumn, point));
                    }
                    catch (Exception)
                    {
                        rowData.Add(SpreadsheetError.Value);
                    }
                }

                allRows.Add(rowData.ToArray());
            }

            return allRows;
        }

        private static object GetValue(ConcentrationColumnViewModel concentrationColumn, PointModel point)
        {
            // The column's value provider works on the point's curve. The switch then maps the
            // table-specific value types to text or symbol cells the spreadsheet can take.
            var value = concentrationColumn.Model.CellValueProvider(point.Curve);
            switch (value)
            {
                case TableCalibrationValue tableCalibrationValue:
                    return tableCalibrationValue.ToString();
                case TableConcentrationValue tableConcentrationValue:
                    // The numeric value is kept as a number. Its value type is mapped by name onto
                    // a SpreadsheetSymbol for the cell.
                    return new SpreadsheetSymbolCell(tableConcentrationValue.NumericValue(), tableConcentrationValue.ValueType.MapByNameFast<SpreadsheetSymbol>());
                case ControlDataModelType controlDataModelType:
                    return controlDataModelType.ToDisplayName();
                default:
                    // Any other value, including null, goes to the row as it is.
                    return value;
            }
        }

        private static IEnumerable<PointModel> SortPoints(IEnumerable<PointModel> points, ConcentrationViewModel viewModel)
        {
            // The comparer works on row view models, so each point is wrapped in a new row view
            // model for sorting and unwrapped afterwards. This makes the exported order follow the
            // dashboard table's current sort.
            var comparerWrapper = new ComparerWrapper<ConcentrationRowViewModel>(viewModel.DashboardTableViewModel.Table.TableColumnSorters);

            return points.Select(p => new ConcentrationRowViewModel(p)).OrderBy(c => c, comparerWrapper).Select(p => p.Point);
        }

        private void AddParameterTable(SpreadsheetWorksheet worksheet, ConcentrationViewModel viewModel)
        {
            SpreadsheetDataTable table;

            // Only four-parameter and linear fit tables are handled. Any other table type throws,
            // and by then the concentration table has already been written.
            switch (viewModel.DashboardParametersViewModel.ConcentrationParameterTable)
            {
                case FourParameterFitTableViewModel fourParameterFitTableViewModel:
                    table = CreateFourParameterFitTable(fourParameterFitTableViewModel);
                    break;

                case LinearFitTableViewModel linearFitTableViewModel:
                    table = CreateLinearFitTable(linearFitTableViewModel);
                    break;

                default:
                    throw new NotSupportedException("Table not supported.");
            }

            // The heading takes one row directly above the parameter table.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Parameters", true);
            AddCurrentAnchorIndex(1, 0);
            AddTableToWorksheet(worksheet, table);
            // The same three-row margin as the concentration table: 4 curves move the anchor down
            // 7 rows.
            AddCurrentAnchorIndex(3 + table.Rows.Count, 0);
        }

        private static SpreadsheetDataTable CreateFourParameterFitTable(FourParameterFitTableViewModel fourParameterFitTableViewModel)
        {
            var table = new SpreadsheetDataTable();

            table.AddColumns(new[] {new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Calibration curve", 49),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Rhi", FourDigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Rlo", FourDigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "A1", FourDigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "A2", FourDigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Chi²", FourDigitsFormat)});

            foreach (var fitParameterRow in fourParameterFitTableViewModel.Rows)
            {
                // The values must stay in the same order as the six columns declared above.
                table.AddRow(new object[] { fitParameterRow.CurveNumber, fitParameterRow.Parameters.Rhi, fitParameterRow.Parameters.Rlo,fitParameterRow.Parameters.A1, fitParameterRow.Parameters.A2, fitParameterRow.Parameters.Chi2 });
            }

            return table;
        }

        private static SpreadsheetDataTable CreateLinearFitTable(LinearFitTableViewModel linearFitTableViewModel)
        {
            var table = new SpreadsheetDataTable();

            table.AddColumns(new[] {new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Calibration curve", 49),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Slope", FourDigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Intercept", FourDigitsFormat),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "R²", FourDigitsFormat)});

            foreach (var fitParameterRow in linearFitTableViewModel.Rows)
            {
                // The values follow the column order: curve, slope, intercept, R².
                table.AddRow(new object[] { fitParameterRow.CurveNumber, fitParameterRow.Parameters.Slope, fitParameterRow.Parameters.Intercept, fitParameterRow.Parameters.R2 });
            }

            return table;
        }
    }
}
