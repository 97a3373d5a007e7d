/*
 * Extends EntityRoot with two version 9 entities, a method and an immobilization method, each held
 * in its own settable property.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9
{
    // Root of a version 9 method file.
    public class MethodBuilderEntityRoot : EntityRoot
    {
        public MethodBuilderEntity.Method MethodEntity { get; set; }
        public MethodBuilderEntity.Immobilization.ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
