/*
 * Legend placement choices, including hidden, plus a delegate type that returns a system caption
 * string.
 */
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public enum LegendPlacementLocation
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden
    }

    public delegate string SystemCaptionProvider();
}
