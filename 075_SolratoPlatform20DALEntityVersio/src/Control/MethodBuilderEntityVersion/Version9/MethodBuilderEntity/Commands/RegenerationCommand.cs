using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A regeneration command that is used to instruct the platform how to execute a regeneration command.
    /// </summary>
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        /// <summary>
        /// Is this using predip position
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// The sample solution that will be injected to the surface contained within the instrument.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// The length of time in seconds that the analyte will be injected over the surface.
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Is contact time variable
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Is high viscosity
        /// </summary>
        [DataMember]
        public override bool IsHighViscosity { get; set; }

        /// <summary>
        /// The flow rate to be used during sample injections.
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate used as variable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
