/*
 * One cycle row: the command tree nodes for the row plus a list of cycle instances, each of which
 * holds a CycleDataRow reference of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    [DataContract]
    public class CycleDataRow
    {
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }
}
