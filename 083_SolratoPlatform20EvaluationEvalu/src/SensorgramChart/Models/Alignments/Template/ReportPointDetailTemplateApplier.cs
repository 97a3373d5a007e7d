/*
 * Applies a saved report point alignment template: the alignment detail whose ReportPointKey
 * equals the template's key becomes the model's SelectedAlignmentDetail. All three arguments must
 * be non-null. When no detail matches, Apply returns false and leaves the current selection as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
  internal static class ReportPointDetailTemplateApplier
  {
    public static bool Apply(ReportPointDetailTemplateModel alignmentDetailTemplateModel, AlignmentModel adjustementModel, IEvaluationTemplateLogger logger)
    {
      if (alignmentDetailTemplateModel == null)
      {
        throw new ArgumentNullException(nameof(alignmentDetailTemplateModel));
      }

      if (adjustementModel == null)
      {
        throw new ArgumentNullException(nameof(adjustementModel));
      }

      if (logger == null)
      {
        throw new ArgumentNullException(nameof(logger));
      }

      // Find the alignment detail for the Report Point defined in the alignmentDetailTemplateModel
      AlignmentDetailModel alignmentDetailModel = FindReportPointAlignmentDetailModel(adjustementModel.AlignmentDetailModels.Cast<ReportPointDetailModel>(), alignmentDetailTemplateModel);
      // Report Point not found (ex. because changed in CU)
      if(alignmentDetailModel == null)
      {
        return false;
      }

      adjustementModel.SelectedAlignmentDetail = alignmentDetailModel;

      return true;
    }

    /// <summary>
    /// Details are cast to ReportPointDetailModel as the search goes, so a detail of another type
    /// met before a match throws InvalidCastException; the first match wins.
    /// </summary>
    private static AlignmentDetailModel FindReportPointAlignmentDetailModel(IEnumerable<ReportPointDetailModel> reportPointDetailModels, ReportPointDetailTemplateModel templateModel)
    {
      return reportPointDetailModels.FirstOrDefault(m => m.ReportPointKey.Equals(templateModel.ReportPointKey));
    }
  }
}
