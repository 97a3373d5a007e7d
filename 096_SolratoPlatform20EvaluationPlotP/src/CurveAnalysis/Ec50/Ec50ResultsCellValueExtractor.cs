/*
 * Delegate type that extracts one cell value from an EC50 results table row.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public delegate CurveAnalysisTableRowCell Ec50ResultsCellValueExtractor(Ec50ResultsTableRowViewModel row);
}
