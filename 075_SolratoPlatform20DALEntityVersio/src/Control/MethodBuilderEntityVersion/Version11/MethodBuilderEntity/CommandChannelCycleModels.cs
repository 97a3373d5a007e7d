/*
 * Three serializable implementations of ICommandChannelCycleData, each pairing a BaseCommand with
 * an InjectPosition and a channel-used flag. CommandChannelCycleData carries the full per-channel
 * values: channel number, solution name, concentration, dilution, molecular weight and custom
 * variable values. Each of the two Mapped types holds another ICommandChannelCycleData as
 * CommandChannelCycleDataBackingObject alongside its own fields; one adds a solution suffix and
 * the other a concentration. Because Command and the backing object have declared types of
 * BaseCommand and an interface, every class lists the concrete command and data types the
 * serializer may meet in those members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Commands;
    using PositioningEntity.Positions;

    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        /// <summary>
        /// The declared type is the interface, so the runtime object here must be one of the listed
        /// known types; an unlisted type makes DataContractSerializer throw.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public string SolutionPostSuffix { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }


    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        /// <summary>
        /// CommandChannelCycleDataMapped is among this class's known types, so a backing object may
        /// itself be a mapped wrapper, and wrappers can nest.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Nullable, so a missing concentration stays null rather than reading as 0.
        /// </summary>
        [DataMember]
        public virtual double? Concentration { get; set; }
    }


    [DataContract]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// A private setter with no initializer means the list comes only from deserialization or
        /// this class, and is null on an instance created in code.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }
 
        /// <summary>
        /// Only this full data type records which channel number it belongs to; the Mapped types
        /// carry just IsChannelUsed.
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public string SolutionName { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
