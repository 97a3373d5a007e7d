/*
 * Entity holding the same template fields as MethodTemplate together with the id of the method
 * template it belongs to, plus its published versions, features and supported instrument types.
 * Unlike MethodTemplate it has no XML reading or writing, no state, row version, import or service
 * mode fields, and it is not marked Serializable.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class MethodTemplateVersion
    {
        /// <summary>
        /// All three collections start empty, and Application and RunProtocol get the same fixed
        /// non-empty text as in MethodTemplate, so neither is null on a new instance.
        /// </summary>
        public MethodTemplateVersion()
        {
            PublishedVersions = new List<PublishedVersion>();
            Features = new List<FeatureMethodTemplateVersion>();
            SupportedInstrumentTypes = new List<InstrumentTypeMethodTemplateVersion>();
            Application = "This a non-empty content in an obsolete field that shall be removed from the database.";
            RunProtocol = "This a non-empty content in an obsolete field that shall be removed from the database.";
        }

        public Guid MethodTemplateVersionId { get; set; }
        public Guid MethodTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public string RunProtocol { get; set; }
        public string Application { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public MethodTemplateType MethodTemplateType { get; set; }

        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<PublishedVersion> PublishedVersions { get; private set; }
        public virtual ICollection<FeatureMethodTemplateVersion> Features { get; set; }
        public virtual ICollection<InstrumentTypeMethodTemplateVersion> SupportedInstrumentTypes { get; set; }
    }
}
