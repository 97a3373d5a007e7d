/*
 * Entity for a method template that can also be built from, and written back to, an XML
 * configuration document. The XContainer constructor reads the sections under the root
 * (application, notebook run protocol, description, method definition, definition version,
 * supported instrument types) into properties; the file-path constructor loads the file through it
 * and falls back to the file name for Name. Configuration does the reverse and produces a
 * "configuration" element with the same sections, so a template read from XML can be written out
 * and read again. ServiceModeRequired combines a settable flag with the template type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class MethodTemplate
    {
        /// <summary>
        /// These names are shared by the reading constructor and Configuration, so changing one
        /// changes both what is read and what is written; DescriptionSection and DescriptionNode
        /// are both "description", the outer section and the node inside it.
        /// </summary>
        private const string ApplicationDefinitionSection = "applicationDefinition";
        private const string MethodDefinitionSection = "methodDefinition";
        private const string DescriptionSection = "description";
        private const string NotebookSection = "noteBook";
        private const string MethodFactoryIdNode = "methodFactoryId";
        private const string NameNode = "name";
        private const string DescriptionNode = "description";
        private const string MethodTemplateTypeNode = "methodTemplateType";
        private const string RunProtocolChapter = "runProtocol";
        private const string DefinitionVersionSection = "definitionVersion";
        /// <summary>
        /// Backing field for the unmapped ServiceModeRequired setter; the getter can still return
        /// true while this is false.
        /// </summary>
        private bool _serviceModeRequired;

        /// <summary>
        /// Starts SupportedInstrumentTypes empty and gives Application and RunProtocol fixed
        /// non-empty text, so they hold a value when the XML has no matching node; Features stays
        /// null here and only the XML constructor sets it.
        /// </summary>
        public MethodTemplate()
        {
            SupportedInstrumentTypes = new List<InstrumentTypeMethodTemplate>();
            Application = "This a non-empty content in an obsolete field that shall be removed from the database.";
            RunProtocol = "This a non-empty content in an obsolete field that shall be removed from the database.";
        }

        public Guid MethodTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public byte? State { get; set; }
        public string RunProtocol { get; set; }
        public string Application { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public MethodTemplateType MethodTemplateType { get; set; }
        public byte[] RowVersion { get; set; }
        public bool IsImported { get; set; }
        public bool IsServiceModeRequiredToRun { get; set; }
        public bool IsServiceModeRequiredToView { get; set; }

        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<FeatureMethodTemplate> Features { get; set; }
        public virtual ICollection<InstrumentTypeMethodTemplate> SupportedInstrumentTypes { get; set; }

        /// <summary>
        /// The XML is loaded and parsed by the XContainer constructor before FilePath is set; if
        /// the description section gave no name, the file name without extension is used, so
        /// "Kinetics.xml" gives "Kinetics".
        /// </summary>
        public MethodTemplate(string filePath)
            : this(XElement.Load(filePath))
        {
            FilePath = filePath;

            if (Name == null)
            {
                Name = Path.GetFileNameWithoutExtension(FilePath);
            }
        }

        /// <summary>
        /// Each lookup takes the first match among direct children of root, or their children for
        /// the two nested values, and a missing node leaves the property unchanged. A present but
        /// malformed methodTemplateType, definitionVersion or instrumentType value makes Enum.Parse
        /// or int.Parse throw, so the whole construction fails.
        /// </summary>
        public MethodTemplate(XContainer root)
            : this()
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            // Pairs every child of root with each of its own children and keeps the first
            // methodFactoryId found inside an applicationDefinition element.
            var application =
                root.Elements().SelectMany(x => x.Elements(), (x, y) => new { x, y })
                    .Where(c => c.x.Name == ApplicationDefinitionSection && c.y.Name == MethodFactoryIdNode)
                    .Select(c => c.y)
                    .FirstOrDefault();
            if (application != null)
            {
                Application = application.Value;
            }

            var runProtocol =
                root.Elements().SelectMany(x => x.Elements(), (x, y) => new { x, y })
                    .Where(c => c.x.Name == NotebookSection && c.y.Name == RunProtocolChapter)
                    .Select(c => c.y)
                    .FirstOrDefault();
            if (runProtocol != null)
            {
                RunProtocol = runProtocol.Value;
            }

            // Name, description and type are read only from inside the description section;
            // without that section MethodTemplateType keeps its zero default rather than being set
            // to Other.
            var descriptionSection = root.Elements().Where(x => x.Name == DescriptionSection).FirstOrDefault();
            if (descriptionSection != null)
            {
                var nameNode = descriptionSection.Elements().Where(x => x.Name == NameNode).FirstOrDefault();
                if (nameNode != null)
                {
                    Name = nameNode.Value;
                }

                var descriptionNode = descriptionSection.Elements().Where(x => x.Name == DescriptionNode).FirstOrDefault();
                if (descriptionNode != null)
                {
                    Description = descriptionNode.Value;
                }

                var methodTemplateTypeNode = descriptionSection.Elements().Where(x => x.Name == MethodTemplateTypeNode).FirstOrDefault();
                if (methodTemplateTypeNode != null)
                {
                    MethodTemplateType = (MethodTemplateType)Enum.Parse(typeof(MethodTemplateType), methodTemplateTypeNode.Value, true);
                }
                else
                {
                    MethodTemplateType = MethodTemplateType.Other;
                }
            }

            var methodDefinitionSection = root.Elements().Where(x => x.Name == MethodDefinitionSection).FirstOrDefault();
            if (methodDefinitionSection != null)
            {
                // Only the first child element of methodDefinition is kept, as its XML text; an
                // empty or missing section leaves Definition null.
                if (methodDefinitionSection.HasElements)
                {
                    Definition = methodDefinitionSection.Elements().First().ToString();
                }
            }

            var definitionVersionNode = root.Elements().Where(x => x.Name == DefinitionVersionSection).FirstOrDefault();
            if (definitionVersionNode != null)
            {
                // Invariant culture makes parsing independent of the machine locale; "3" gives 3,
                // while a non-integer value throws FormatException.
                DefinitionVersion = int.Parse(definitionVersionNode.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            }

            var supportedInstrumentTypestNode = root.Elements().Where(x => x.Name == "supportedInstrumentTypes").FirstOrDefault();
            if (supportedInstrumentTypestNode != null)
            {
                // Each instrumentType child is parsed case-insensitively into the enum; repeated
                // values are added as separate entries.
                foreach (var instrumentTypeNode in supportedInstrumentTypestNode.Elements().Where(x => x.Name == "instrumentType"))
                {
                    SupportedInstrumentTypes.Add(new InstrumentTypeMethodTemplate { InstrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), instrumentTypeNode.Value, true) });
                }
            }
            else
            {
                //workaround for old method templates without instrument
                SupportedInstrumentTypes.Add(new InstrumentTypeMethodTemplate { InstrumentType = InstrumentType.Solrato8K });
            }

            // Set here rather than in the parameterless constructor, so a template built from XML
            // has an empty Features list while one built without XML keeps it null until assigned.
            Features = new List<FeatureMethodTemplate>();
        }

        [NotMapped]
        public string FilePath { get; private set; }

        [NotMapped]
        public bool ServiceModeRequired
        {
            // Mdl templates always report that service mode is required, whatever was set; for
            // other types the getter returns the last value set, false by default.
            get { return MethodTemplateType == MethodTemplateType.Mdl || _serviceModeRequired; }
            set { _serviceModeRequired = value; }
        }

        /// <summary>
        /// Writes the sections in a fixed order; RunProtocol is wrapped in CDATA so markup
        /// characters in it are kept unescaped, and MethodTemplateType is written by its enum name,
        /// which the reader parses back.
        /// </summary>
        public XElement Configuration()
        {
            var element = new XElement("configuration");

            element.Add(new XElement(ApplicationDefinitionSection, new XElement(MethodFactoryIdNode, Application)));

            element.Add(new XElement(NotebookSection, new XElement(RunProtocolChapter, new XCData(RunProtocol))));

            element.Add(new XElement(DescriptionSection,
                new XElement(NameNode, Name),
                new XElement(DescriptionNode, Description),
                new XElement(MethodTemplateTypeNode, MethodTemplateType)));

            // Definition must hold exactly one well-formed XML element, because it is parsed back
            // into an element here; a null or malformed value makes this throw.
            var textReader = new StringReader(Definition);

            element.Add(new XElement(MethodDefinitionSection, XElement.Load(textReader)));

            // Written as integer text, which the reader parses back with the invariant culture.
            element.Add(new XElement(DefinitionVersionSection, DefinitionVersion));

            // When SupportedInstrumentTypes is null the section is left out, and reading it back
            // then adds Solrato8K.
            if (SupportedInstrumentTypes != null)
            {
                var supportedInstrumentTypeNodes = new XElement("supportedInstrumentTypes");
                foreach (var instrumentType in SupportedInstrumentTypes)
                {
                    supportedInstrumentTypeNodes.Add(new XElement("instrumentType", instrumentType.InstrumentType));
                }
                element.Add(supportedInstrumentTypeNodes);
            }

            return element;
        }
    }
}
