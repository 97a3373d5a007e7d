using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Represents a WashCommand.
    /// </summary>
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Gets or sets the solution name.
        /// </summary>
        /// <value>
        /// The solution name.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
