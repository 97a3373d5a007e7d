/*
 * Groups a list of command cycle data with a list of cycle instances; each CycleInstance in turn
 * holds a CycleDataRow.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    public class CycleDataRow
    {
        [DataMember]
        public List<CommandCycleData>  CommandCycleDataList { get; set; }
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }

    }
}
