using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity.Positions;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for command channel cycle data.
    /// </summary>
    [DataContract]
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
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// Gets the user-defined parameter collection.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }

        /// <summary>
        /// Gets or sets channel number.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public int ChannelNumber { get; set; }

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
        /// Gets or sets a value indicating whether it is channel used.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets solution name.
        /// </summary>
        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets concentration.
        /// </summary>
        [DataMember]
        public double Concentration { get; set; }

        /// <summary>
        /// Gets or sets dilution.
        /// </summary>
        /// <remarks>Assigned by Control, ignored in AM entity definitions.</remarks>
        [DataMember]
        public double Dilution { get; set; }

        /// <summary>
        /// Gets or sets molecular weight.
        /// </summary>
        [DataMember]
        public double MolecularWeight { get; set; }
    }//class CommandChannelCycleData
}
