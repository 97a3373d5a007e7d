using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// An instrument type a method template supports.
    /// </summary>
    [Serializable]
    public class InstrumentTypeMethodTemplate
    {
        public Guid MethodTemplateId { get; set; }
        public InstrumentType InstrumentType { get; set; }

        public virtual MethodTemplate MethodTemplate { get; set; }
    }
}
