/*
 * Serializable entity for one report point on a curve: time, window, baseline flag and optional
 * response, slope and statistics values, linked to its curve and injection. IsValid and two name
 * strings are NotMapped and live only in memory.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class ReportPoint
    {
        #region Public properties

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

        #region navigation properties
        public virtual Curve Curve { get; set; }
        public virtual InjectData InjectData { get; set; }
        #endregion

        #region calculated properties
        /// <summary>
        /// IsValid is false on a new ReportPoint until code sets it; it is never read from storage.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool IsValid { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string RelativeReportPointName { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string ReportPointDefinitionName { get; set; }
        #endregion
        #endregion
    }
}
