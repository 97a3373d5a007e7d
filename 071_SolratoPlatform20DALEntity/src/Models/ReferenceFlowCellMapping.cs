/*
 * For one cycle, maps a flow cell in use to the flow cell serving as its reference.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class ReferenceFlowCellMapping
    {
        public int CycleId { get; set; }
        public int UsedFlowCell { get; set; }
        public int ReferenceFlowCell { get; set; }
        public virtual Cycle Cycle { get; set; }
    }
}
