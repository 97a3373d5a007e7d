/*
 * Entity for a report point taken at a time and window on a curve, and optionally tied to an
 * injection, holding response, slope and statistical values.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class ReportPoint
    {
        public int ReportPointId { get; set; }
        public double Time { get; set; }
        public int Window { get; set; }
        public bool BaseLine { get; set; }
        /// <summary>
        /// The measured values are nullable; null means no value was recorded for this point.
        /// </summary>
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
