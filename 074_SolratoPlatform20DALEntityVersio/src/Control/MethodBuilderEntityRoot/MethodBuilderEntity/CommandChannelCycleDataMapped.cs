/*
 * Defines two wrappers around another ICommandChannelCycleData, one general and one for single
 * cycle kinetics. Each keeps a reference to the wrapped object plus its own channel use flag,
 * command and solution position. Neither one forwards reads or writes to the backing object. The
 * wrapper's values and the backing object's values can therefore differ, and calling code must
 * choose which to read.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// The command types cover the abstract Command member. The channel data types cover the
    /// interface-typed backing object, so a wrapper can hold plain channel data or the other
    /// wrapper kind.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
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
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Only the general wrapper has this member; the single cycle kinetics variant does not.
        /// </summary>
        [DataMember]
        public string SolutionPostSuffix { get; set; }

        #region ICommandChannelCycleData Members

        [DataMember]
        public bool IsChannelUsed { get; set; }
        [DataMember]
        public BaseCommand Command { get; set; }
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
        #endregion
    }

    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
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
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        #region ICommandChannelCycleData Members

        [DataMember]
        public bool IsChannelUsed { get; set; }
        [DataMember]
        public BaseCommand Command { get; set; }
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
        /// <summary>
        /// Concentration appears only on this variant and is virtual. It stores its own value
        /// rather than reading the backing object's.
        /// </summary>
        [DataMember]
        public virtual double? Concentration { get; set; }
        #endregion
    }
}
