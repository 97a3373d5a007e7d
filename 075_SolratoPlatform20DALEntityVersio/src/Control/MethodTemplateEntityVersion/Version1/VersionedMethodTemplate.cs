using System.Collections.Generic;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodTemplateEntityVersion.Version1
{
    /// <summary>
    /// Root of a version 1 method template file.
    /// </summary>
    public class VersionedMethodTemplateRoot : EntityRoot
    {
        public VersionedMethodTemplate VersionedMethodTemplate { get; set; }
    }

    /// <summary>
    /// A version 1 method template: the members the upgrade copies by name to the next version.
    /// </summary>
    public class VersionedMethodTemplate
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public XElement MethodContent { get; set; }
        public ICollection<VersionedInstrumentType> SupportedInstrumentTypes { get; set; }
        public VersionedMethodTemplateType MethodTemplateType { get; set; }
    }
}
