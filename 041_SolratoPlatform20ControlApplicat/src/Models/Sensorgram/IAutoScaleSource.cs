/*
 * Contract for a curve used in auto scaling: validity and sensorgram flags, the Y value at start,
 * full and settable incremental bounds, and Y lookup by X.
 */
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public interface IAutoScaleSource
    {
        bool IsValid { get; }
        bool IsSensorgram { get; }
        double YAtStart { get; }
        CurveDataBounds IncrementalDataBounds { get; set; }
        CurveDataBounds Bounds { get; }
        double YValueAt(double xValue);
    }
}
