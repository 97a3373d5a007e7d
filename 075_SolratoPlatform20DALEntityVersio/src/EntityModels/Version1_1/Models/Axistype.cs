/*
 * Describes an axis by type and unit, and lists the curves that use it as their X axis and as
 * their Y axis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class Axistype
    {
        public Axistype()
        {
            // Both collections start empty so curves can be added to a new axis type without null
            // checks, and the private setters stop other code from replacing them.
            XCurves = new List<Curve>();
            YCurves = new List<Curve>();
        }

        public Guid Axistypeid { get; set; }

        public string Type { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Left out of the database mapping, so this flag lives only on the in-memory object.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }

        public virtual ICollection<Curve> XCurves { get; private set; }

        public virtual ICollection<Curve> YCurves { get; private set; }
    }
}
