/*
 * Two-state value, NotControl or Control, for a concentration chart.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public enum ConcentrationChartControlType
    {
        NotControl,
        Control
    }
}
