/*
 * Read-only view of an axis's selected report point key and response type; no setters are exposed.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling
{
    public interface IAxisSettingsModel
    {
        ReportPointDataModelKey SelectedReportPoint { get; }
        ResponseType SelectedResponseType { get; }
    }
}
