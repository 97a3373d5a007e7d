/*
 * Serializable channel cycle record that points to another ICommandChannelCycleData as its backing
 * object and carries its own channel-used flag, command link, solution position and suffix. The
 * backing object and these local values are independent fields; nothing here copies or syncs one
 * into the other.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// The backing object and Command are declared as an interface and an abstract class, so every
    /// concrete type they may hold must be listed here to deserialize.
    /// </summary>
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [DataContract]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        /// <summary>
        /// Can hold either concrete channel record or the single cycle kinetics mapped form, as
        /// listed above.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Only stored and serialized; nothing in this class applies it to any solution name.
        /// </summary>
        [DataMember]
        public string SolutionPostSuffix { get; set; }
        #region ICommandChannelCycleData interface Implementation

        /// <summary>
        /// Gets or sets a value indicating whether the channel is to be used or not.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the backlinked Command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the position of the solution.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
        #endregion
    }
}
