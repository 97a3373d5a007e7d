/*
 * Root of a method-builder entity graph for this format. It extends EntityRoot with one slot for a
 * Method entity and one for an ImmobilizationMethod entity, and unlike the other entity types it
 * carries no data contract attributes.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Immobilization;



namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11
{
    public class MethodBuilderEntityRoot : EntityRoot
    {
        public Method MethodEntity { get; set; }
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
