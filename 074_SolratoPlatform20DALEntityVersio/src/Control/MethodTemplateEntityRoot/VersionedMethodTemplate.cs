/*
 * Holder for a method template: its name, description, XML content, supported instrument types and
 * template type flags. It carries no data contract attributes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class VersionedMethodTemplate
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public XElement MethodContent { get; set; }
        public ICollection<VersionedInstrumentType> SupportedInstrumentTypes { get; set; }
        public VersionedMethodTemplateType MethodTemplateType { get; set; }
    }
}
