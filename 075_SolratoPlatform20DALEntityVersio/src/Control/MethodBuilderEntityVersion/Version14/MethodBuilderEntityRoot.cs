/*
 * Root entity that pairs a method with an immobilization method on top of the EntityRoot base.
 * Both are plain settable properties and either may be null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14
{
    public class MethodBuilderEntityRoot : EntityRoot
    {
        public Method MethodEntity { get; set; }

        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
