/*
 * Lists thumbnail chart sizes, numbered by position from 0 (Screen) to 4 (Full).
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
    public enum ThumbnailChartSize
    {
        Screen = 0,
        Small,
        Medium,
        Large,
        Full
    }
}
