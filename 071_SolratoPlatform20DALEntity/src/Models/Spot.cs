/*
 * Describes one spot by name, number, flow cell and flow channel, with its chip links, curves,
 * dips and Ifc reference.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Spot
    {
        /// <summary>
        /// Empty collections from the start let a new spot take curves and dips before it is saved.
        /// </summary>
        public Spot()
        {
            ChipSpots = new List<ChipSpot>();
            Curves = new List<Curve>();
            Dips = new List<Dip>();
        }

        public Guid SpotId { get; set; }
        public string Name { get; set; }
        public short SpotNumber { get; set; }
        public short FlowCell { get; set; }
        public short FlowChannel { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<ChipSpot> ChipSpots { get; private set; }
        public virtual ICollection<Curve> Curves { get; private set; }
        public virtual ICollection<Dip> Dips { get; private set; }
        public virtual Ifc Ifc { get; set; }

    }
}
