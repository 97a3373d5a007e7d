/*
 * Builds the sensorgram table for an export. Curves are taken from the already sorted groups, and
 * those the marker provider excludes are dropped unless excluded data is shown. Columns come from
 * the current columns of the sensorgram table model, and rows are ordered by the table view
 * model's column sorters, one row per curve. Any exception becomes a failed result instead of
 * propagating.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram
{
   internal static partial class ExportServiceSensorgramTable
   {
      internal const string SensorgramTableName = "Sensorgram table";

      internal static EvaluationExportResult AddTable(EvaluationItem evalItem, SensorgramExportDataProvider exportDataProvider,
                                                      List<CurveGroupModel> sortedCurveGroups)
      {
         var result = new EvaluationExportResult();
         try
         {
            // The table is added to the evaluation item only after every row is built, so a
            // failure adds no partial table.
            var sensorgramTable = new Table(SensorgramTableName);

            var curvesToExport = CurvesToExport(exportDataProvider.IsExcludedDataShown, sortedCurveGroups, new MarkerProvider(exportDataProvider.SensorgramModel.MarkerModel));

            // The concentration unit is worked out from the filtered curves only, so excluded
            // curves do not affect the column display names.
            var pointSourceDisplayNames = new SensorgramCurvePointSourceDisplayNames(EvaluationManagement.Common.EnumDisplayNames.ConcentrationUnitFor(curvesToExport.Select(c => c.CurveModel)));
            var columns = new List<TableColumn>();
            // This list is built once so the headers and every row's cells follow the same column
            // order.
            var pointSources = GetCurvePointSources(exportDataProvider).ToList();
            columns.AddRange(ExportServiceTableHelper.CreateTableColumns(pointSources, pointSourceDisplayNames));
            sensorgramTable.Grid.AddColumns(columns);

            var sortedCurves = SortCurves(curvesToExport, exportDataProvider);

            var rows = new List<TableRow>();
            foreach (var sortedCurve in sortedCurves)
            {
               rows.Add(ExportServiceTableHelper.GetRow(sortedCurve.GroupKey, sortedCurve.CurveModel, pointSources));
            }

            sensorgramTable.Grid.AddRows(rows);
            evalItem.Tables.Add(sensorgramTable);
         }
         catch (Exception ex)
         {
            result.IsSuccess = false;
            result.ErrorDescription = "Failed to add sensorgram table";
            // Only the exception message is kept; the stack trace is lost.
            result.ErrorDescriptionDetailed = ex.Message;
         }
         return result;
      }

      private static List<CurveWithGroupKey> CurvesToExport(bool isExcludedDataShown, IEnumerable<CurveGroupModel> sortedCurveGroups, MarkerProvider markerProvider)
      {
         // Group order is kept first, then curve order within each group. Each curve is paired
         // with its group's key so its row can show that key.
         return sortedCurveGroups.SelectMany(g => (isExcludedDataShown ? g.Curves : g.Curves.Where(c => markerProvider.Included(c)))
            .Select(c => new CurveWithGroupKey(c, g.GroupKey))).ToList();
      }

      private static IEnumerable<ICurvePointSource> GetCurvePointSources(SensorgramExportDataProvider exportDataProvider)
      {
         return exportDataProvider.SensorgramModel.SensorgramTableModel.CurrentColumns
            .Select(c => c.Source).AsEnumerable();
      }

      internal class CurveWithGroupKey
      {
         public CurveWithGroupKey(ICurveModel curveModel, string groupKey)
         {
            CurveModel = curveModel;
            GroupKey = groupKey;
         }

         public ICurveModel CurveModel { get; }

         public string GroupKey { get; }
      }

      private static IEnumerable<CurveWithGroupKey> SortCurves(List<CurveWithGroupKey> curves, SensorgramExportDataProvider exportDataProvider)
      {
         var curveComparer = new ComparerWrapper<ICurveModel>(exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.TableColumnSorters);
         // OrderBy is a stable sort, so curves the sorters rank as equal keep their group order.
         // The sequence is lazy and is evaluated in AddTable's loop.
         return curves.OrderBy(c => c.CurveModel, curveComparer);
      }
   }
}
