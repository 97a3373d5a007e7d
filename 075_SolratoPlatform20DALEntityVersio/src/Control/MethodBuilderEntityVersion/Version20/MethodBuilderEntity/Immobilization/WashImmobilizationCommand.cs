using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// This class defines a wash command.
    /// </summary>
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// The wash command stores only the solution name in addition to the base members.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
