using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Command for wash command
    /// </summary>
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {

        /// <summary>
        /// Solution name
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
