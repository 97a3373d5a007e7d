using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Control software feature of a published method template version.
    /// </summary>
    [Serializable]
    public class FeatureMethodTemplateVersion
    {
        public Guid MethodTemplateVersionId { get; set; }
        public FeatureControlSoftwareValue Value { get; set; }

        public virtual MethodTemplateVersion MethodTemplateVersion { get; set; }
    }
}
