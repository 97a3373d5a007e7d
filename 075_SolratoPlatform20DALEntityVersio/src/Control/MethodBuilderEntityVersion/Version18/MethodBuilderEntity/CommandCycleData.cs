/*
 * Forms a tree of per-command cycle data; each node names its command, holds its position rows and
 * lists child nodes of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    /// <summary>
    /// PositionRows holds the row interface, so the three row classes are declared known types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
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
