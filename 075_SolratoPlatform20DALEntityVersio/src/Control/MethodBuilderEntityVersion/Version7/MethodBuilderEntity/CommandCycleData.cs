/*
 * Serializable tree node that ties one command to the position rows it runs against, with nested
 * child nodes for commands inside it, so a whole command tree serializes as one graph.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType list lets the serializer restore a BaseCommand or ICommandPositionRow member
    /// as any of these concrete types; a type left out of this list can't be read back.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(AbaCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        /// <summary>
        /// The private setter means only this class or the serializer can replace the list; outside
        /// code can only change the list it holds.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
