using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    /// <summary>Data for one command in one channel in one cycle.</summary>
    [DataContract]
    [KnownType(typeof(Commands.DualCommand))]
    [KnownType(typeof(Commands.DualPartACommand))]
    [KnownType(typeof(Commands.AnalyteCommand))]
    [KnownType(typeof(Commands.CaptureCommand))]
    [KnownType(typeof(Commands.CarryOverCommand))]
    [KnownType(typeof(Commands.WaitCommand))]
    [KnownType(typeof(Commands.WashCommand))]
    [KnownType(typeof(Commands.EnhancementCommand))]
    [KnownType(typeof(Commands.GeneralCommand))]
    [KnownType(typeof(Commands.RegenerationCommand))]
    [KnownType(typeof(Commands.SingleCycleKineticsCommand))]
    [KnownType(typeof(Commands.SolventCorrectionClassicCommand))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        /// <summary>Gets or sets the command channel cycle data backing object.</summary>
        /// <value>The command channel cycle data backing object. </value>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>Gets or sets a value indicating whether this object is channel used. </summary>
        /// <value>true if this object is channel used, false if not. </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>Gets or sets the command. Command to be run for this channel. </summary>
        /// <value>The command. </value>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>Gets or sets the solution position. The position for the solution used for this channel.</summary>
        /// <value>The solution position. </value>
        [DataMember]
        public PositioningEntity.Positions.InjectPosition SolutionPosition { get; set; }

        /// <summary>Gets or sets the concentration. Concentration of the solution used for this channel. </summary>
        /// <value>The concentration. </value>
        [DataMember]
        public virtual double? Concentration { get; set; }
    }
}
