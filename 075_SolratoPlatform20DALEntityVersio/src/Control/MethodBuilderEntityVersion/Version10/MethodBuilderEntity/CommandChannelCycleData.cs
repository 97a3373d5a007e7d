using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    using System.Collections.Generic;

    /// <summary>Data for one command in one channel in one cycle. </summary>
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
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary> Gets the list of custom variable values. </summary>
        /// <value> The list of custom variable values. </value>
        [DataMember]
        public List<Commands.CustomVariable> CustomVariableValues { get; private set; }

        /// <summary>Gets or sets the channel number. Indicates the command channel cycle data object concerns this channel number. </summary>
        /// <value>The channel number. </value>
        [DataMember]
        public int ChannelNumber { get; set; }

        /// <summary>Gets or sets the command. Command to be run for this channel. </summary>
        /// <value>The command. </value>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>Gets or sets the solution position. Position of the solution to use for this channel. </summary>
        /// <value>The solution position. </value>
        [DataMember]
        public PositioningEntity.Positions.InjectPosition SolutionPosition { get; set; }

        /// <summary>Gets or sets a value indicating whether this object is channel used. Indicates if the channel is included in the analysis. </summary>
        /// <value>true if this object is channel used, false if not. </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary> Gets or sets the name of the solution used.</summary>
        /// <value> The name of the solution.</value>
        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>Gets or sets the concentration. Concentration of the solution to use for this channel. </summary>
        /// <value>The concentration. </value>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the dilution of the solution in the position.
        /// </summary>
        /// <value>
        /// The dilution value, which is the default value for positions without a specified 
        /// dilution.
        /// </value>
        [DataMember]
        public double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight of the solution to use for this channel. 
        /// </summary>
        /// <value>
        /// The molecular weight of the solution.
        /// </value>
        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
