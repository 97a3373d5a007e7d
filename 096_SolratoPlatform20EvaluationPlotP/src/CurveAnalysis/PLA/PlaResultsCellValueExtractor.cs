using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.PlotBusiness.CurveAnalysisCalculations.PLA;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PlaData;
using Solrato.Platform20.Evaluation.Platform.CurveAnalysisDataAccess;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    /// <summary>
    /// Extracts one results-table cell from a PLA results row.
    /// </summary>
    public delegate CurveAnalysisTableRowCell PlaResultsCellValueExtractor(PlaResultsTableRowViewModel row);
}
