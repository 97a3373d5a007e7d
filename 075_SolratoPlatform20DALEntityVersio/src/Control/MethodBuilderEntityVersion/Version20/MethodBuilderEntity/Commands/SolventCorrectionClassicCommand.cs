namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Solvent Correction Classic command.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the default number of repetitions of the series in the method.
        /// </summary>
        /// <value>The default number of repetitions of the series in the method.</value>
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>The flow rate.</value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flow rate variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is flow rate variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>The contact time.</value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is contact time variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is contact time variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is concentration variable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is concentration variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            // Always true for this command, whatever a saved method contains, because every
            // solvent correction cycle varies its solution concentration.
            get
            {
                // Serialized as true, and a value read back from a stored method is dropped by the
                // empty setter.
                return true;
            }
            // Left empty so the data contract serializer can assign the member on read without
            // failing; the incoming value is ignored.
            set
            {
            }
        }
    }
}
