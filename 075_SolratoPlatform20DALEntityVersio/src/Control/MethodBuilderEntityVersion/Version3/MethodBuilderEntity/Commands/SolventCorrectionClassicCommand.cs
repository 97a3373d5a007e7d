using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class to model a solvent correction classic command.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the number of solutions per cycle.
        /// </summary>
        /// <value>
        /// The number of solutions per cycle.
        /// </value>
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        /// <summary>
        /// Gets or sets the Flow Rate in ul/min.
        /// </summary>
        /// <value>
        /// Flow rate in ul/min.
        /// </value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the Contact Time.
        /// </summary>
        /// <value>
        /// The Contact Time.
        /// </value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            // The getter always returns true, so every solvent correction command reports a
            // variable concentration whatever the saved data holds.
            get { return true; }
            // Written values are discarded, so a false value read from a file is ignored on load,
            // and the member is still written as true when saved.
            set { }
        }
    }
}
