using Solrato.Platform20.Evaluation.PlotBusiness.CurveAnalysisCalculations.PLA;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PlaData;
using Solrato.Platform20.Evaluation.Platform.CurveAnalysisDataAccess;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    /// <summary>
    /// Extracts one settings-table cell from a PLA settings row.
    /// </summary>
    public delegate CurveAnalysisTableRowCell PlaSettingsCellValueExtractor(PlaSettingsTableRowViewModel row);
}
