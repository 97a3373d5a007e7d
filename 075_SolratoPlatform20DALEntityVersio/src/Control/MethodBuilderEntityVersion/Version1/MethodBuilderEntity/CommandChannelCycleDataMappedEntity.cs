using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity.Positions;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for command channel cycle data mapped.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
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

    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        /// <summary>
        /// Gets or sets individual element of command channel cycle data.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Gets or sets solution post suffix.
        /// </summary>
        [DataMember]
        public string SolutionPostSuffix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is channel used.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets inject position.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }//class CommandChannelCycleDataMapped

    /// <summary>
    /// Entity class for command channel cycle data mapped SCK.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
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
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        /// <summary>
        /// Gets or sets individual element of command channel cycle data.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is channel used.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets inject position.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets concentration.
        /// </summary>
        [DataMember]
        public virtual double Concentration { get; set; }
    }// class CommandChannelCycleDataMappedSingleCycleKinetics
}
