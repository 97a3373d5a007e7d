/*
 * Exports a concentration evaluation by creating a concentration item on the report evaluation and
 * filling it with the concentration table, the curve data and the parameter table, then merging
 * the three results under the item name. While the builders run, the model's marker model is
 * flagged to take curve markers from the global assignment. The finally block clears that flag on
 * every exit path, including the early return and any exception.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Concentration
{
   internal class ReportExportServiceConcentration : ReportExportServiceEvaluationItemBase
   {
      internal static ReportDataExportResult ExportEvaluation(
         string itemName, 
         ConcentrationViewModel concentrationViewModel,
         ReportEvaluation reportEvaluation)
      {
         try
         {
            // A null report evaluation gives a failed result before any item is made; the finally
            // still sets the flag to false.
            if (reportEvaluation == null)
            {
               return new ReportDataExportResult
               {
                  IsSuccess = false
               };
            }

            // Set before the three builders run, so all of them see the flag raised.
            concentrationViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

            ReportEvaluationItemConcentration reportEvalItem = new ReportEvaluationItemConcentration(
               itemName, 
               concentrationViewModel.Model.GetType().Name,
               concentrationViewModel.Model.IsGxPPublishedProcedure);
            reportEvaluation.AddEvalItem(reportEvalItem);

            reportEvalItem.DataGrouping = concentrationViewModel.GroupingModeText;

            // AddTable catches its own exceptions and reports them in its result, but
            // AddParameterTable throws for an unhandled parameter table type; that exception
            // leaves this method after the finally has reset the flag.
            List<ReportDataExportResult> resultList = new List<ReportDataExportResult>();
            resultList.Add(ReportExportServiceConcentrationTable.AddTable(reportEvalItem, concentrationViewModel));
            resultList.Add(ReportExportServiceConcentrationCurve.AddCurveData(reportEvalItem, concentrationViewModel));
            resultList.Add(ReportExportServiceConcentrationParameterTable.AddParameterTable(reportEvalItem, concentrationViewModel));

            return ReportDataExportResult.CombineResults(resultList, itemName);
         }
         finally
         {
            concentrationViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
         }
      }

   }
}
