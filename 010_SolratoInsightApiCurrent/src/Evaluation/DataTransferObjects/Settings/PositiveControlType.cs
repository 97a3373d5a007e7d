/*
 * Obsolete positive control switch, None (0) or PositiveControl (1); its message names the new
 * location.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    [Obsolete("This enum changed location to Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.SampleControlSettings")]
    public enum PositiveControlType
    {
        None,
        PositiveControl
    }
}
