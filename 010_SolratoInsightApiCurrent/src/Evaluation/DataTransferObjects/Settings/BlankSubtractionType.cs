/*
 * Obsolete choice of which blank to subtract: nearest, average of nearest, preceding or following.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    [Obsolete("This enum changed location to Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.SampleControlSettings")]
    public enum BlankSubtractionType
    {
        Nearest,
        AverageNearest,
        Preceding,
        Following
    }
}
