/*
 * Gathers a version 23 method file under one EntityRoot-derived object. The assay method and the
 * immobilization method sit in separate properties, so each can be set or replaced without
 * touching the other.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23
{
    // Root of a version 23 method file, holding the assay method and the immobilization method.
    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// Method resolves to the version 23 type through the imported MethodBuilderEntity
        /// namespace, not to any other version's Method.
        /// </summary>
        public Method MethodEntity { get; set; }
        /// <summary>
        /// This is the version 23 ImmobilizationMethod from the imported Immobilization namespace,
        /// not the version 18 class of the same name.
        /// </summary>
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
