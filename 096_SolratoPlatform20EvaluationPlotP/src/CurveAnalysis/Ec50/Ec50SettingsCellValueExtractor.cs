/*
 * Delegate type that extracts one cell value from an EC50 settings table row, so each column can
 * be described by a function.
 */
using Solrato.Platform20.Evaluation.PlotPresentation.Properties;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public delegate CurveAnalysisTableRowCell Ec50SettingsCellValueExtractor(Ec50SettingsTableRowViewModel row);
}
