/*
 * Serializable entity with an id, a type string, a manufacture code and a row version, plus the
 * instruments, runs and spots linked to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Ifc
    {
        #region Public properties

        public Guid IfcId { get; set; }
        public string IfcType { get; set; }
        public byte[] RowVersion { get; set; }
        public string ManufactureCode { get; set; }
        public virtual ICollection<Instrument> Instruments { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<Spot> Spots { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Each collection starts empty, and the setters are private, so callers fill these lists
        /// rather than replace them.
        /// </summary>
        public Ifc()
        {
            Instruments = new List<Instrument>();
            Runs = new List<Run>();
            Spots = new List<Spot>();
        }
        #endregion
    }
}
