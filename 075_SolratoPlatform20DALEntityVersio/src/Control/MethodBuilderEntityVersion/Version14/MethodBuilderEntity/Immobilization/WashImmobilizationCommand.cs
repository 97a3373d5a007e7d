/*
 * Sealed wash immobilization command that only overrides SolutionName and gives it a DataMember,
 * so the name is serialized with this type.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        #region IEntity26 implementation

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion
    }
}
