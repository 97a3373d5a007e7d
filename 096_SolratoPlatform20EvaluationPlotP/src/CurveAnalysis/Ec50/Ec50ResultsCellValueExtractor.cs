using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.PlotBusiness.CurveAnalysisCalculations.Ec50;
using Solrato.Platform20.Evaluation.PlotBusiness.CurveAnalysisCalculations.Ec50.SectionLineEquations;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Ec50Data;
using Solrato.Platform20.Evaluation.Platform.CurveAnalysisDataAccess;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    /// <summary>
    /// Extracts one results-table cell from an EC50 results row.
    /// </summary>
    public delegate CurveAnalysisTableRowCell Ec50ResultsCellValueExtractor(Ec50ResultsTableRowViewModel row);
}
