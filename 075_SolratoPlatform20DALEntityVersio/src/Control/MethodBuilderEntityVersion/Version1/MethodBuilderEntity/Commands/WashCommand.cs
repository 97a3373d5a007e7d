using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Specifies a command that exposes properties representing the characteristics of a wash.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the solution is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
