/*
 * Internal interface exposing the selected report point key, which can be null.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    internal interface ISelectedReportPointProvider
    {
        ReportPointDataModelKey? SelectedReportPoint { get; }
    }
}
