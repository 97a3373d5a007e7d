/*
 * Entity describing an axis by its type and unit, shared by the curves that use it as their X axis
 * and by those that use it as their Y axis.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
        /// Lives only in memory and is not mapped to a stored column.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }

        public virtual ICollection<Curve> XCurves { get; private set; }
        public virtual ICollection<Curve> YCurves { get; private set; }
    }
}
