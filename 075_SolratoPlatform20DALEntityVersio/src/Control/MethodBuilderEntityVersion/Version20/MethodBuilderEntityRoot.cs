namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20
{
    using System.Diagnostics.CodeAnalysis;

    using Solrato.Platform20.DAL.Entity.Version.Common;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization;

    /// <summary>
    /// Root node for entity model.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// Gets or sets the method entity, if loaded.
        /// </summary>
        /// <value>The method entity.</value>
        public Method MethodEntity { get; set; }

        /// <summary>
        /// Gets or sets the immobilization method entity, if loaded.
        /// </summary>
        /// <value>The immobilization method entity.</value>
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
