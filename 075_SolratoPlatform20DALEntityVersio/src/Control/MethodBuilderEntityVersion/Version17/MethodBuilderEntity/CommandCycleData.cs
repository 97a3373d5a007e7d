/*
 * Links a command to its position rows for one cycle and mirrors command nesting through a list of
 * child entries of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        /// <summary>
        /// Recursive list: each child is another CommandCycleData. It is null when none were set.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; set; }

        /// <summary>
        /// Rows are typed by interface. The KnownType list above covers the plain, mapped and
        /// kinetics row types, so any of them can appear here.
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
