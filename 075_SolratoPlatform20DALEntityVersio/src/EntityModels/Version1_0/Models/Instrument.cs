/*
 * Serializable entity for an instrument: id, version, name, processing unit, status, description
 * and byte flags, linked to a chip, an Ifc, runs and activity histories. A NotMapped Address is
 * set only through the three-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Instrument
    {
        #region Public properties

        public int InstrumentId { get; set; }
        public short Version { get; set; }
        public string Name { get; set; }
        public string ProcessingUnit { get; set; }
        public byte Active { get; set; }
        public byte Hotel { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual Chip Chip { get; set; }
        public virtual Ifc Ifc { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<ActivityHistory> ActivityHistories { get; private set; }
        #endregion

        #region non persistent but not mapped
        /// <summary>
        /// Address is not stored and has a private setter, so the parameterless constructor leaves
        /// it null and only the three-argument constructor fills it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Address { get; private set; }
        #endregion

        #endregion

        #region Constructor

        public Instrument()
        {
            Runs = new List<Run>();
            ActivityHistories = new List<ActivityHistory>();
        }
        /// <summary>
        /// Chaining to this() creates the Runs and ActivityHistories lists before the name,
        /// description and address are set.
        /// </summary>
        public Instrument(string name, string description, string address)
            : this()
        {
            this.Name = name;
            this.Description = description;
            this.Address = address;
        }
        #endregion

    }
}
