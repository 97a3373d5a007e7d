/*
 * Serializable channel cycle record for single cycle kinetics that points to another
 * ICommandChannelCycleData as its backing object, keeping its own channel-used flag, command link,
 * solution position and concentration. The backing object and local values are separate fields;
 * nothing here reads through to the backing object. Of the Concentration, Dilution and
 * MolecularWeight values on CommandChannelCycleData, this class carries only Concentration.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// Each concrete type that the interface-typed backing object or the abstract Command might
    /// hold must appear here for the data contract serializer to read it back.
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
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    [DataContract]
    public class CommandChannelCycleDataMappedSingleCycleKinetics: ICommandChannelCycleData
    {
        /// <summary>
        /// May hold a plain CommandChannelCycleData or a CommandChannelCycleDataMapped, both listed
        /// as known types.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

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

        #region Interface ISingleCycleKineticsCommandChannelCycleData Implementation

        /// <summary>
        /// Nullable, so null is stored and read back as a state distinct from 0; being virtual, a
        /// subclass can override how it is kept.
        /// </summary>
        [DataMember]
        public virtual double? Concentration
        {
            get;
            set;
        }

        #endregion

    }
}
