namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Wash command.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is solution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
