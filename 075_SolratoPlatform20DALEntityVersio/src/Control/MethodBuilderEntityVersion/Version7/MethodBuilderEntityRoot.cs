/*
 * Groups a Method and an ImmobilizationMethod under one EntityRoot; either may be null, since
 * nothing here sets them, and unlike most types here the class carries no DataContract attributes.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7
{
    public class MethodBuilderEntityRoot : EntityRoot
    {
        public Method MethodEntity { get; set; }

        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
