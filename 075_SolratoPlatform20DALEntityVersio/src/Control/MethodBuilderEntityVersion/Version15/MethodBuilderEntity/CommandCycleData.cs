/*
 * Forms a tree of per-command cycle data: each node holds a command, its position rows and child
 * nodes of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
   [KnownType(typeof(CommandPositionRow))]
   [KnownType(typeof(CommandPositionRowMapped))]
   [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
   [DataContract]
   public class CommandCycleData
    {
        /// <summary>
        /// Null on a new object; the setter is private and nothing here creates the list.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
