namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18
{
    using MethodBuilderEntity;

    using DAL.Entity.Version.Common;
    using MethodBuilderEntity.Immobilization;

    /// <summary>
    /// Represents the root node of the SolraTo&#174; T100 Control Software method builder.
    /// </summary>
    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// Gets or sets the assay method.
        /// </summary>
        /// <value>The assay method.</value>
        public Method MethodEntity { get; set; }

        /// <summary>
        /// Gets or sets the immobilization method.
        /// </summary>
        /// <value>The immobilization method.</value>
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
