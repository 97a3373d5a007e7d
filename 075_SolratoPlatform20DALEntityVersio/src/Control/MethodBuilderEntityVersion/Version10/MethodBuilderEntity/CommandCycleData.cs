using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    using System.Collections.Generic;

    /// <summary>
    /// Data for a command in one cycle.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Commands.DualCommand))]
    [KnownType(typeof(Commands.DualPartACommand))]
    [KnownType(typeof(Commands.AnalyteCommand))]
    [KnownType(typeof(Commands.CaptureCommand))]
    [KnownType(typeof(Commands.CarryOverCommand))]
    [KnownType(typeof(Commands.WashCommand))]
    [KnownType(typeof(Commands.WaitCommand))]
    [KnownType(typeof(Commands.EnhancementCommand))]
    [KnownType(typeof(Commands.GeneralCommand))]
    [KnownType(typeof(Commands.RegenerationCommand))]
    [KnownType(typeof(Commands.SingleCycleKineticsCommand))]
    [KnownType(typeof(Commands.SolventCorrectionClassicCommand))]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        /// <summary>Gets or sets the child command cycle data list.</summary>
        /// <value>The child command cycle data list.</value>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        /// <summary>
        /// Gets or sets the position rows.
        /// </summary>
        /// <value>
        /// The position rows for the command.
        /// </value>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>
        /// The command for this cycle.
        /// </value>
        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
