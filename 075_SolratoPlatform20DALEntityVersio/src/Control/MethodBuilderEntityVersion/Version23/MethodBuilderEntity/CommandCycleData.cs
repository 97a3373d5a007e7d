/*
 * Ties a command to its position rows and to the cycle data of its child commands, which nest
 * recursively. PositionRows is typed by the interface, so the known types name the three row
 * classes it may hold.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRow))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRowMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; set; }
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }
        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
