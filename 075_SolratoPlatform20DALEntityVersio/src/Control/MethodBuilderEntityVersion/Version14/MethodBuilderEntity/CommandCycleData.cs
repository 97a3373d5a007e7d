/*
 * Holds one command, the position rows assigned to it and a nested list of child entries of the
 * same type, which makes a tree. The known types let the serializer restore each concrete row
 * class held in the interface-typed list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        /// <summary>
        /// Only a private setter exists and nothing here fills it, so it stays null unless
        /// deserialization sets it.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        /// <summary>
        /// position rows assigned to commands by the method builder
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
