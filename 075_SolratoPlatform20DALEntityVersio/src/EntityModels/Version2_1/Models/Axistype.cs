/*
 * Serializable axis description, a type and a unit, shared by curves; XCurves and YCurves hold the
 * curves using it on each axis, matching Curve.AxisTypeX and Curve.AxisTypeY.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    [Serializable]
    public class Axistype
    {
        public Axistype()
        {
            XCurves = new List<Curve>();
            YCurves = new List<Curve>();
        }

        public Guid Axistypeid { get; set; }
        public string Type { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// NotMapped keeps this flag in memory only; it is not stored and defaults to false.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }

        public virtual ICollection<Curve> XCurves { get; private set; }
        public virtual ICollection<Curve> YCurves { get; private set; }
    }
}
