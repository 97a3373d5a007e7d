using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// A mapped Object for a command channel cycle data,
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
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
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the command channel cycle data backing object.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// A command can have multiple channels. If the solution is used on multiple channels, the solutions are distinguished by an index. This is the suffix of the solution.
        /// It is null if it is the same solution on multiple channels.
        /// </summary>
        [DataMember]
        public string SolutionPostSuffix { get; set; }
        
        /// <summary>
        /// Mirrors ChannelCycleData's IsChannelUsed so the mapped object can be serialized on its
        /// own; the value is stored separately from the backing object, so the two can differ.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }
        /// <summary>
        /// Stored as a BaseCommand; the concrete command types must be listed as known types on
        /// this class, or the serializer cannot read them.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }
        /// <summary>
        /// Kept as a separate copy next to the backing object; nothing here keeps it in step with
        /// the backing object's solution position.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        #endregion
    }
}
