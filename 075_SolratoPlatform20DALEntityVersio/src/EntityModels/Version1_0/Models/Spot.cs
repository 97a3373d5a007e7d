/*
 * Model of a spot, identified by number, flow cell and flow channel as 16-bit integers. It links
 * to its Ifc and to chip spots, curves and dips, and the constructor creates those collections
 * empty.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Spot
    {
        public Spot()
        {
            ChipSpots = new List<ChipSpot>();
            Curves = new List<Curve>();
            Dips = new List<Dip>();
        }

        public Guid SpotId { get; set; }
        public string Name { get; set; }
        public Int16 SpotNumber { get; set; }
        public Int16 FlowCell { get; set; }
        public Int16 FlowChannel { get; set; }
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// Private setters keep each collection instance fixed after construction, so callers
        /// change only its contents.
        /// </summary>
        public virtual ICollection<ChipSpot> ChipSpots { get; private set; }
        public virtual ICollection<Curve> Curves { get; private set; }
        public virtual ICollection<Dip> Dips { get; private set; }
        public virtual Ifc Ifc { get; set; }
    }
}
