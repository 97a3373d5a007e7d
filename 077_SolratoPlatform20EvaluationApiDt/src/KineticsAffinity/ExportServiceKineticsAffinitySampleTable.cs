/*
 * Builds the exported "Sample table" for a kinetics/affinity evaluation, with one row for each
 * shown sample curve across every given series. The columns come from the dashboard's fit-details
 * sample table. Each column's type is decided once, from the first shown curve found in any
 * series. Rows are then filled series by series, with one cell per column in column order.
 * FindSampleCurvesToShow is called once for that first-row lookup and again for each series, so
 * both use the same visibility rule.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
  internal class ExportServiceKineticsAffinitySampleTable
  {
    /// <summary>
    /// Used as the title of the exported table.
    /// </summary>
    internal const string KinAffSampleTableName = "Sample table";

    /// <summary>
    /// Returns a table whose row order follows seriesModelList and, within a series, the order of
    /// its SampleCurves.
    /// </summary>
    internal static Table GetFitDetailsSampleTable(KineticsAffinityViewModel viewModel, List<SeriesModel> seriesModelList, IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider)
    {
      Table table = new Table(KinAffSampleTableName);

      List<SampleTableColumnViewModel> sampleTableColumns = viewModel.DashboardFitDetailsViewModel.SampleTable.Columns.ToList();
      // SelectMany is lazy, so enumeration stops at the first shown curve. If no series has a
      // shown curve, firstRow is null and every column is exported as a string column.
      SensorgramTableRowViewModel firstRow = seriesModelList.SelectMany(s => FindSampleCurvesToShow(viewModel.Model, s, concentrationUnitDisplayNameProvider)).FirstOrDefault();
      // Column types are fixed from that one row. A column that is numeric there is declared
      // Number even if later rows hold text.
      table.Grid.Columns = sampleTableColumns.Select(c => GetColumn(c, firstRow)).ToList();

      foreach (SeriesModel seriesModel in seriesModelList)
      {
        // Creates new row view models; none of the instances built for firstRow are reused.
        IEnumerable<SensorgramTableRowViewModel> curvesToShow = FindSampleCurvesToShow(viewModel.Model, seriesModel, concentrationUnitDisplayNameProvider);

        List<TableRow> rows = new List<TableRow>();
        foreach (SensorgramTableRowViewModel row in curvesToShow)
        {
          string curveKey = row.Model.CurveKey.AsString();
          // Id and CurveKey both hold the curve key text, and GroupKey ties the row back to its
          // series.
          TableRow tableRow = new TableRow { Id = curveKey, CurveKey = curveKey, GroupKey = seriesModel.GroupKey };

          // Cells are appended in the same order as the columns, so cell index N belongs to column
          // N.
          foreach (SampleTableColumnViewModel column in sampleTableColumns)
          {
            tableRow.AddCell(GetCell(column, row));
          }

          rows.Add(tableRow);
        }

        table.Grid.AddRows(rows);
      }

      return table;
    }

    /// <summary>
    /// ValueFor must return a DefaultDataGridCellViewModel, or the cast throws
    /// InvalidCastException.
    /// </summary>
    private static TableColumn GetColumn(SampleTableColumnViewModel column, SensorgramTableRowViewModel firstRow)
    {
      // Numeric columns (those whose cell for the first shown row is numeric) are exported in
      // rounded exponential format. All other columns are exported as text in standard format.
      return firstRow != null && ((DefaultDataGridCellViewModel)column.ValueFor(firstRow)).IsNumeric
        ? new TableColumn(Insight.Api.Current.Evaluation.DataTransferObjects.Tables.TableColumnType.Number, Insight.Api.Current.Evaluation.DataTransferObjects.Tables.NumberFormat.ThreeDigitsAlwaysScientific, column.HeadingText)
        : new TableColumn(Insight.Api.Current.Evaluation.DataTransferObjects.Tables.TableColumnType.String, Insight.Api.Current.Evaluation.DataTransferObjects.Tables.NumberFormat.ThreeDigitsFixedPointOrScientific, column.HeadingText);
    }

    private static TableCellValue GetCell(SampleTableColumnViewModel column, SensorgramTableRowViewModel row)
    {
      // Matching ignores case and looks for a substring, so a heading such as "Sample temperature"
      // also takes this path. The value comes from the curve's origin temperature, not from the
      // grid cell.
      if (column.HeadingText.ToUpperInvariant().Contains("TEMPERATURE"))
        return ExportServiceTableHelper.CreateCellValue(row.Model.CurveOrigin.Temperature, Evaluation.EvaluationManagement.Common.ValueFormatType.ThreeDigitsAlwaysScientific);

      // Parsing uses the current culture, so under a comma-decimal culture "1,5E-03" parses to
      // 0.0015.
      DefaultDataGridCellViewModel cell = (DefaultDataGridCellViewModel)column.ValueFor(row);
      // A numeric cell exports its value as a number when its text parses; otherwise it falls back
      // to the displayed text.
      if (cell.IsNumeric && double.TryParse(cell.Value?.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out double numericValue))
        return ExportServiceTableHelper.CreateCellValue(numericValue, Evaluation.EvaluationManagement.Common.ValueFormatType.ThreeDigitsAlwaysScientific);
      // Reached for non-numeric cells and for numeric cells whose text does not parse.
      return TableCellFactory.CreateCellValue(cell.Value?.ToString());
    }

    /// <summary>
    /// Returns a lazy sequence. When excluded data is shown, every sample curve is returned;
    /// otherwise only curves the marker model reports as included are returned.
    /// </summary>
    private static IEnumerable<SensorgramTableRowViewModel> FindSampleCurvesToShow(KineticsAffinityModel model, SeriesModel seriesModel, IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider)
    {
      if (model.IsExcludedDataShown)
      {
        return seriesModel.SampleCurves.Select(m => new SensorgramTableRowViewModel(m));
      }

      // A new MarkerProvider is built for each curve tested, always from the same MarkerModel.
      return seriesModel.SampleCurves.Where(c => new MarkerProvider(model.MarkerModel).Included(c.CurveKey))
        .Select(m => new SensorgramTableRowViewModel(m));
    }
  }
}
