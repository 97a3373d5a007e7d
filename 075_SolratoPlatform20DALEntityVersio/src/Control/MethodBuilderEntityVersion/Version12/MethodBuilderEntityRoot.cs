using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12
{
    /// <summary>
    /// The root of the MethodBuilder Entity hierarchy.
    /// </summary>
    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// The Method method entity for Analyze Method
        /// </summary>
        public Method MethodEntity { get; set; }

        /// <summary>
        /// The Method method entity for Immobilization Method
        /// </summary>
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
