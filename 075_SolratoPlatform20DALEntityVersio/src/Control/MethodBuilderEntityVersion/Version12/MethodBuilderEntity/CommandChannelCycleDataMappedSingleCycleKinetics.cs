/*
 * Holds one serializable channel entry that wraps a backing ICommandChannelCycleData and also
 * keeps its own channel flag, command, solution position and optional concentration. It has no
 * logic, and none of its getters read the backing object. The KnownType list lets
 * DataContractSerializer restore the concrete command and channel-data classes stored behind the
 * interface-typed and abstract-typed members.
 */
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
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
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
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {

        #region Properties

        /// <summary>
        /// Gets or sets the command channel cycle data backing object.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Stored apart from the backing object, so it can differ from the backing object's own
        /// IsChannelUsed, and nothing here syncs the two.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }
        /// <summary>
        /// Typed as the abstract BaseCommand, so on deserialization the concrete command class is
        /// resolved through known types such as those listed on this class.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }
        /// <summary>
        /// Null until a caller assigns it, because no constructor sets it.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        [DataMember]
        public virtual double? Concentration { get; set;}

        #endregion
    }
}
