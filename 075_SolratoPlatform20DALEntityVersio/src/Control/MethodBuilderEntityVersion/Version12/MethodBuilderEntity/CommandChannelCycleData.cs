using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// A command channel cycle data with all cycle information
    /// </summary>
    [DataContract]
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
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        #region Properties

        /// <summary>
        /// Gets the custom variables.
        /// </summary>
        /// <value>The custom variables.</value>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }
        
        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the solution position.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this channel is used.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the solution name.
        /// </summary>
        /// <value>The solution name.</value>
        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the concentratio of the solution;
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the dilutions of the solution. 
        /// </summary>
        /// <value>The Dilution of this command.</value>
        [DataMember]
        public double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets the Molecular weight of the solution;
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion
    }
}
