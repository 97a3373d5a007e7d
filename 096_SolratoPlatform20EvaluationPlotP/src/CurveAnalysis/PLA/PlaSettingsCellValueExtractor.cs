
/*
 * Delegate type that extracts one cell value from a PLA settings row.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    public delegate CurveAnalysisTableRowCell PlaSettingsCellValueExtractor(PlaSettingsTableRowViewModel row);
}
