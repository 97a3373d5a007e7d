/*
 * Holds an Ifc record with its type, manufacture code and row version, and the instruments, runs
 * and spots linked to it. The constructor starts these as empty lists, and their private setters
 * stop outside code from replacing them.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Ifc
    {
        public Ifc()
        {
            Instruments = new List<Instrument>();
            Runs = new List<Run>();
            Spots = new List<Spot>();
        }
        public Guid IfcId { get; set; }
        public string IfcType { get; set; }
        public byte[] RowVersion { get; set; }
        public string ManufactureCode { get; set; }

        public virtual ICollection<Instrument> Instruments { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<Spot> Spots { get; private set; }
    }
}
