/*
 * Three blank control choices; the whole enum is marked obsolete, and its message names the
 * replacement location.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    [Obsolete("This enum changed location to Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.SampleControlSettings")]
    public enum BlankControlType
    {
        Blank,
        NegativeControl,
        SampleWithZeroConcentration
    }
}
