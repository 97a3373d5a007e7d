using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// A command cycle data with the position rows
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    public class CommandCycleData
    {
        #region Properties

        /// <summary>
        /// Gets the child command cycle data list.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        /// <summary>
        /// Gets or sets the position rows of the command cycle.
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        #endregion
    }
}
