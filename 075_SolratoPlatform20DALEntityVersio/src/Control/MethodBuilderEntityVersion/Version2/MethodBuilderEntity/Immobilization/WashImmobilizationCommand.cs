/*
 * Sealed immobilization command whose only own data member is the overridden solution name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion
    }
}
