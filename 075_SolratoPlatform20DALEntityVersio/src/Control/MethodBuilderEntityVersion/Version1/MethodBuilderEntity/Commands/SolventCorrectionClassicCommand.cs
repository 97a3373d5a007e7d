using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    /// <summary>
    /// The classic solvent correction command.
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
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the flow rate is variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> the flow rate is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the contact time is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the contact time is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the concentration is variable. Always <c>true</c>; assigned values are ignored.
        /// </summary>
        /// <value>
        /// Always <c>true</c>.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            // The getter always returns true, whatever the stream or the caller assigned, so a
            // classic solvent correction command always reports a variable concentration. The
            // member is still written out as true.
            get { return true; }
            // The setter does nothing on purpose. The deserializer calls it with the stored value,
            // and that value is discarded so the getter's fixed value stays in force. Removing the
            // empty setter would stop the property from being serialized, because a data member
            // needs a set accessor.
            set { }
        }
    }
}
