using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents a WashCommand.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the type of the solution.
        /// </summary>
        /// <value>
        /// The type of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
