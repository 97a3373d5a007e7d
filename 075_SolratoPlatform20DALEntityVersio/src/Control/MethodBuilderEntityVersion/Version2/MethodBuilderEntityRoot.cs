using System;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2
{
    /// <summary>
    /// The root class of the methodbuilder entity data contract
    /// </summary>
    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// Gets or sets the method entity.
        /// </summary>
        /// <value>
        /// The method entity.
        /// </value>
        public Method MethodEntity { get; set; }


        /// <summary>
        /// Gets or sets the immobilization method entity.
        /// </summary>
        /// <value>
        /// The immobilization method entity.
        /// </value>
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
