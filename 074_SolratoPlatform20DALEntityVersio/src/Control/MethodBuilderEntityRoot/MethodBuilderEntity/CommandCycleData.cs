/*
 * Represents one command within a cycle as a tree: each node carries the command, its position
 * rows and a list of child nodes of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// Command needs the concrete command types. PositionRows holds ICommandPositionRow values, so
    /// the three row classes must be known before its entries can be read back.
    /// ChildCommandCycleDataList has a private setter and no initializer, so it stays null until
    /// deserialized.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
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
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        /// <summary>
        /// <see creft="ICommandCycleData.ChildCommandCycleDataList"/>
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        /// <summary>
        ///  <see cref="ICommandCycleData.CommandPositionCollection"/>
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        ///  <see cref="ICommandCycleData.Command"/>
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
