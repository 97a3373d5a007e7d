/*
 * A value read at one time point of a curve, optionally tied to an injection, with its window, a
 * baseline flag, a name and nullable values such as AbsoluteResponse, RelativeResponse, Slope, SD,
 * Lrsd, MinValue, MaxValue and MeanValue.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class ReportPoint
    {
        public int ReportPointId { get; set; }
        public double Time { get; set; }
        public int Window { get; set; }
        public bool BaseLine { get; set; }
        public double? AbsoluteResponse { get; set; }
        public double? Slope { get; set; }
        public double? SD { get; set; }
        public double? Lrsd { get; set; }
        public double? MinValue { get; set; }
        public double? MaxValue { get; set; }
        public double? MeanValue { get; set; }
        public double? RelativeResponse { get; set; }
        public string Name { get; set; }

        public virtual Curve Curve { get; set; }
        public virtual InjectData InjectData { get; set; }
    }
}
