using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// An instrument type a published method template version supports.
    /// </summary>
    [Serializable]
    public class InstrumentTypeMethodTemplateVersion
    {
        public Guid MethodTemplateVersionId { get; set; }
        public InstrumentType InstrumentType { get; set; }

        public virtual MethodTemplateVersion MethodTemplateVersion { get; set; }
    }
}
