/*
 * Declares two contracts for adjusting report points. The first returns an adjusted value for a
 * report point key and has three flags saying whether MW, AFC or blank adjustments are active. The
 * second exposes the assigned adjustment response type.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment
{
  public interface IAdjustedReportPointProvider
  {
    /// <summary>
    /// The result is nullable, so callers must handle the case where no adjusted value is returned.
    /// </summary>
    double? AdjustReportPoint(ReportPoints reportPoints, ReportPointDataModelKey reportPointKey);

    bool MwAdjustmentsActive { get; }
    bool AfcAdjustmentsActive { get; }
    bool BlankAdjustmentsActive { get; }
  }
  public interface IAssignedAdjustmentResponseTypeProvider
  {
    AdjustmentResponseType AssignedAdjustmentResponseType { get; }
  }
}
