using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A wash command that is used to instruct the platform how to execute a wash command.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// The solution to be used to clean the fluidics system.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
