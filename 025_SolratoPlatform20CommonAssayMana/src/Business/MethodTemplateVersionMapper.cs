/*
 * Gathers the fields of a method template, or of one stored version of it, into one flat object.
 * The constructor fills it only when SecurityHandler.IsGxP is true. Otherwise every property stays
 * at its default: null strings, users and collections, Guid.Empty ids, zero DefinitionVersion,
 * default dates and the default MethodTemplateType. When both arguments are supplied, the version
 * block runs second and overwrites every shared property. Features comes only from the template,
 * and MethodTemplateVersionId only from the version.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public sealed class MethodTemplateVersionMapper
    {
        public Guid MethodTemplateVersionId { get; set; }
        public Guid MethodTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        /// <summary>
        /// ModifiedDate is non-nullable, so an unset value reads as default(DateTimeOffset), not
        /// null.
        /// </summary>
        public DateTimeOffset ModifiedDate { get; set; }
        public string RunProtocol { get; set; }
        public string Application { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public MethodTemplateType MethodTemplateType { get; set; }

        public SolratoUser SolratoUserCreatedBy { get; set; }
        public SolratoUser SolratoUserModifiedBy { get; set; }
        public Version Version { get; set; }

        /// <summary>
        /// Filled only from the template; a mapper built from a version alone leaves this null.
        /// </summary>
        public ICollection<FeatureMethodTemplate> Features { get; set; }

        public MethodTemplateVersionMapper(MethodTemplate methodTemplate = null, MethodTemplateVersion methodTemplateVersion = null)
        {
            // Outside GxP mode, arguments are ignored and the object stays empty.
            if (!SecurityHandler.IsGxP)
                return;

            if (methodTemplate != null)
            {
                MethodTemplateId = methodTemplate.MethodTemplateId;
                MethodTemplateType = methodTemplate.MethodTemplateType;
                Name = methodTemplate.Name;
                Description = methodTemplate.Description;
                Definition = methodTemplate.Definition;
                DefinitionVersion = methodTemplate.DefinitionVersion;
                ModifiedDate = methodTemplate.ModifiedDate;
                RunProtocol = methodTemplate.RunProtocol;
                Application = methodTemplate.Application;
                CreatedDate = methodTemplate.CreatedDate;
                MethodTemplateType = methodTemplate.MethodTemplateType;
                SolratoUserCreatedBy = methodTemplate.SolratoUserCreatedBy;
                SolratoUserModifiedBy = methodTemplate.SolratoUserModifiedBy;
                Version = methodTemplate.Version;
                Features = methodTemplate.Features;
            }

            // Runs after the template block, so with both inputs the version's values win for
            // every shared property.
            if (methodTemplateVersion != null)
            {
                // Set only here. A mapper built from a template alone keeps Guid.Empty.
                MethodTemplateVersionId = methodTemplateVersion.MethodTemplateVersionId;
                MethodTemplateId = methodTemplateVersion.MethodTemplateId;
                MethodTemplateType = methodTemplateVersion.MethodTemplateType;
                Name = methodTemplateVersion.Name;
                Description = methodTemplateVersion.Description;
                Definition = methodTemplateVersion.Definition;
                DefinitionVersion = methodTemplateVersion.DefinitionVersion;
                ModifiedDate = methodTemplateVersion.ModifiedDate;
                RunProtocol = methodTemplateVersion.RunProtocol;
                Application = methodTemplateVersion.Application;
                CreatedDate = methodTemplateVersion.CreatedDate;
                MethodTemplateType = methodTemplateVersion.MethodTemplateType;
                SolratoUserCreatedBy = methodTemplateVersion.SolratoUserCreatedBy;
                SolratoUserModifiedBy = methodTemplateVersion.SolratoUserModifiedBy;
                Version = methodTemplateVersion.Version;
            }
        }
    }
}
