using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8
{
    /// <summary>
    /// Class that represents the XML serialized version of the Method Entity + instrument control blocks 
    /// </summary>
    public class MethodBuilderEntityRoot : EntityRoot
    {
        /// <summary>
        /// Entity defining cycles and settings for running assay
        /// </summary>
        public MethodBuilderEntity.Method MethodEntity { get; set; }

        /// <summary>
        /// Entity defining cycles and settings for immobilization
        /// </summary>
        public MethodBuilderEntity.Immobilization.ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
