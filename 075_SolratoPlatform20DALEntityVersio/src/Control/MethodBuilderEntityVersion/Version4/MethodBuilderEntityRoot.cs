/*
 * Entity root that carries a method and an immobilization method side by side, each in its own
 * property.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4
{
    public class MethodBuilderEntityRoot : EntityRoot
    {
        public Method MethodEntity { get; set; }
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
