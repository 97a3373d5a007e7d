/*
 * Delegate type that extracts one cell value from a PLA results table row.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    public delegate CurveAnalysisTableRowCell PlaResultsCellValueExtractor(PlaResultsTableRowViewModel row);
}
