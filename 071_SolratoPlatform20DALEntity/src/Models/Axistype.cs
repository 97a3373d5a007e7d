using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// CurveType mandatory value used to specify date typ and unit
    /// </summary>
    [Serializable]
    public class Axistype
    {
        /// <summary>
        /// Both lists are created here, so a new axis type never has null curve collections.
        /// </summary>
        public Axistype()
        {
            XCurves = new List<Curve>();
            YCurves = new List<Curve>();
        }

        /// <summary>
        /// CurveType Id
        /// </summary>
        public Guid Axistypeid { get; set; }

        /// <summary>
        /// Data type values for x or y axis
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Unit type values for x or y axis
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// New or existing database record
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }

        /// <summary>
        /// X axis Type list (there are no detected values with set to X axis)
        /// </summary>
        public virtual ICollection<Curve> XCurves { get; private set; }

        /// <summary>
        /// Y axis Type list (there are no detected values with set to Y axis)
        /// </summary>
        public virtual ICollection<Curve> YCurves { get; private set; }
    }
}
