/*
 * Entity for a method template: definition text and version, run protocol, application, vial
 * mapping, type, state, creator and modifier, folder, software version and feature flags. It also
 * has two unmapped members, one held in memory and one computed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class MethodTemplate
    {
        private const string ApplicationDefinitionSection = "applicationDefinition";
        private const string MethodDefinitionSection = "methodDefinition";
        private const string DescriptionSection = "description";
        private const string NotebookSection = "noteBook";
        private const string MethodFactoryIdNode = "methodFactoryId";
        private const string NameNode = "name";
        private const string DescriptionNode = "description";
        private const string MethodTemplateTypeNode = "methodTemplateType";
        private const string RunProtocolChapter = "runProtocol";
        private bool _serviceModeRequired;

        /// <summary>
        /// Creates no collections, so Features is null on a new instance until it is assigned or
        /// loaded.
        /// </summary>
        public MethodTemplate()
        {}

        public Guid MethodTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        /// <summary>
        /// A nullable byte, so a method template can have no state at all, unlike the plain byte
        /// State of an evaluation template.
        /// </summary>
        public byte? State { get; set; }
        public string RunProtocol { get; set; }
        public string Application { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public MethodTemplateType MethodTemplateType { get; set; }
        public string VialMapping { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<FeatureMethodTemplate> Features { get; set; }

        [NotMapped]
        public string FilePath { get; private set; }
        /// <summary>
        /// Held only in memory. The getter ORs the stored flag with a check of the template type,
        /// so an Mdl template reports true even after false is set. Other types return whatever was
        /// last set, which is false by default.
        /// </summary>
        [NotMapped]
        public bool ServiceModeRequired
        {
            get { return MethodTemplateType == MethodTemplateType.Mdl || _serviceModeRequired; }
            set { _serviceModeRequired = value; }
        }
    }
}
