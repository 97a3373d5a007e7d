/*
 * Exports an epitope binning evaluation into a report. It registers a new evaluation item and then
 * adds, in turn, the group tables, the sensorgram curve data and the heat map, bin chart and
 * antibody mapping images. The three partial results are merged into one. While the export runs,
 * curve markers are switched to come from the global assignment, and a finally block turns this
 * off again. Curve groups are reordered to match the thumbnail list before being passed to the
 * curve and image exporters.
 */
using System;
using SIG = System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.EpitopeBinning
{
    internal class ReportExportServiceEpitopeBinning : ReportExportServiceEvaluationItemBase
    {
        /// <summary>
        /// A null reportEvaluation returns a failed result before anything is added. The finally
        /// block still runs and clears the marker flag.
        /// </summary>
        internal static ReportDataExportResult ExportEvaluation(string itemName, EpitopeBinningPresentation.ViewModel.EpitopeBinningViewModel epitopeBinningViewModel, ReportEvaluation reportEvaluation, IReportExportServiceImageHelper imageHelper)
        {
            try{                
                if (reportEvaluation == null)
                {
                    return new ReportDataExportResult { IsSuccess = false };
                }

                var returnValues = new List<ReportDataExportResult>();

                EpitopeBinningModel epitopeBinningModel = epitopeBinningViewModel.Model;

                // The flag stays set for all three export steps and is reset at the end, even when
                // a step throws.
                epitopeBinningModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                // Group keys are read in the order the thumbnail list shows them; each group there
                // is cast to CurveGroupViewModel.
                SIG.List<string> orderedGroupKeys = epitopeBinningViewModel.ThumbnailListViewModel.Groups.Select(g => ((CurveGroupViewModel) g).Group.GroupKey).ToList();
                SIG.List<CurveGroupModel> sortedCurveGroupModels = SortCurveGroups(epitopeBinningModel.GroupingModel.CurveGroups.ToList(), orderedGroupKeys);

                var epiReportItem = new ReportEvaluationItemEpitopeBinning(itemName,
                                                                           epitopeBinningModel.GetType().Name,
                                                                           epitopeBinningModel.IsGxPPublishedProcedure);
                // The item is attached to the report before its tables, curves and images are
                // filled in by the steps below.
                reportEvaluation.AddEvalItem(epiReportItem);

                var aResult = ReportExportServiceEpitopeTable.AddTableToReportData(epiReportItem, epitopeBinningViewModel);
                returnValues.Add(aResult);

                aResult = ReportExportServiceEpitopeSensorgramCurve.AddCurveDataToReportData(epiReportItem, epitopeBinningViewModel, sortedCurveGroupModels);
                returnValues.Add(aResult);

                aResult = ReportExportServiceEpitopeImages.AddHeatMapAndBinChartAndAntibodyMappingImagesToReportData(epiReportItem, epitopeBinningViewModel, sortedCurveGroupModels, imageHelper);
                returnValues.Add(aResult);

                // The result combines all three step results under the item name.
                return ReportDataExportResult.CombineResults(returnValues, itemName);
                }finally
                {
                    var epitopeBinningModel = epitopeBinningViewModel.Model;                                        
                    epitopeBinningModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
                }
        }

        /// <summary>
        /// Picks, for each key in order, the first group with that key. First throws if no group
        /// has the key, groups whose keys are absent are dropped, and a repeated key repeats its
        /// group. For example, keys [B, A] with groups [A, B, C] give [B, A].
        /// </summary>
        protected static SIG.List<CurveGroupModel> SortCurveGroups(List<CurveGroupModel> curveGroupModels, IEnumerable<string> groupKeysInSortOrder)
        {
            var orderedCurveGroups = new SIG.List<CurveGroupModel>();
            foreach (var groupKey in groupKeysInSortOrder)
            {
                orderedCurveGroups.Add(curveGroupModels.First(s => s.GroupKey.Equals(groupKey)));
            }
            return orderedCurveGroups;
        }
    }
}
