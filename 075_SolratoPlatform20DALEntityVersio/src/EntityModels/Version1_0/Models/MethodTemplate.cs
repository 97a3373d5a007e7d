/*
 * Maps a method template between an XML configuration document and entity properties. The
 * XContainer constructor reads the application id, run protocol, name, description, template type
 * and definition element from fixed section names. The file-path constructor loads the file, runs
 * that parsing, then records the path and falls back to the file name for Name. Configuration
 * writes the same sections back under a configuration root. ServiceModeRequired combines a stored
 * flag with the template type.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Linq;
using System.IO;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class MethodTemplate
    {
        #region private properties
        private const string ApplicationDefinitionSection = "applicationDefinition";
        private const string MethodDefinitionSection = "methodDefinition";
        private const string DescriptionSection = "description";
        private const string NotebookSection = "noteBook";
        private const string MethodFactoryIdNode = "methodFactoryId";
        private const string NameNode = "name";
        private const string DescriptionNode = "description";
        private const string MethodTemplateTypeNode = "methodTemplateType";
        private const string RunProtocolChapter = "runProtocol";
        /// <summary>
        /// Backing value for ServiceModeRequired's setter; the getter can still return true when
        /// this is false.
        /// </summary>
        private bool _serviceModeRequired;
        #endregion
        #region public properties
        /// <summary>
        /// Leaves every property at its default; the XML constructor chains here before parsing.
        /// </summary>
        public MethodTemplate()
        {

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
        public string VialMapping { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }
        #endregion
        #region non persistent but not mapped
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string FilePath { get; private set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool ServiceModeRequired
        {
            // Returns true for an Mdl template whatever was set, so setting false on it has no
            // visible effect; for other types the stored flag decides.
            get { return this.MethodTemplateType == MethodTemplateType.Mdl || _serviceModeRequired; }
            set { _serviceModeRequired = value; }
        }
        #endregion
        #endregion
        #region Constructors

        /// <summary>
        /// XElement.Load runs before this body, so a missing or malformed file throws before
        /// FilePath is set.
        /// </summary>
        public MethodTemplate(string filePath)
            : this(XElement.Load(filePath))
        {
            this.FilePath = filePath;

            // Name is still null only when root has no description section or no name element in
            // it. An empty name element gives an empty string, which is kept. For example,
            // templates/Kinetics.xml without a name yields Name "Kinetics".
            if (Name == null)
                Name = Path.GetFileNameWithoutExtension(FilePath);
        }

        public MethodTemplate(XContainer root)
            : this()
        {
            if (root == null)
                throw new ArgumentNullException("root");
            // Pairs every child of root with each of its own children and keeps the first pair
            // named applicationDefinition then methodFactoryId. Only that exact two-level path
            // matches, and names are compared with no namespace.
            var methodFactoryId = root.Elements()
               .SelectMany(x => x.Elements(), (x, y) => new { x, y })
               .Where(c => c.x.Name == ApplicationDefinitionSection && c.y.Name == MethodFactoryIdNode)
               .Select(c => c.y).FirstOrDefault();
            // When the element is absent, Application keeps its current value, which is null on a
            // new object.
            if (methodFactoryId != null)
                this.Application = methodFactoryId.Value;

            // Same two-level search for noteBook then runProtocol. Value joins all of the
            // element's text, so a CDATA block as written by Configuration comes back as plain
            // text.
            var runProtocol = root.Elements()
                .SelectMany(x => x.Elements(), (x, y) => new { x, y })
                .Where(c => c.x.Name == NotebookSection && c.y.Name == RunProtocolChapter)
                .Select(c => c.y).FirstOrDefault();
            if (runProtocol != null)
                this.RunProtocol = runProtocol.Value;

            // Only the first description child of root is read. If it is missing, Name,
            // Description and MethodTemplateType all keep their defaults.
            var description = root.Elements().Where(x => x.Name == DescriptionSection).FirstOrDefault();
            if (description != null)
            {
                var name = description.Elements().Where(x => x.Name == NameNode).FirstOrDefault();
                if (name != null)
                    this.Name = name.Value;

                var methodDesc = description.Elements().Where(x => x.Name == DescriptionNode).FirstOrDefault();
                if (methodDesc != null)
                    this.Description = methodDesc.Value;

                var methodTemplateType = description.Elements().Where(x => x.Name == MethodTemplateTypeNode).FirstOrDefault();
                if (methodTemplateType != null)
                    this.MethodTemplateType = (MethodTemplateType)Enum.Parse(typeof(MethodTemplateType), methodTemplateType.Value, true);
                else
                    this.MethodTemplateType = MethodTemplateType.Other;
            }

            var methodDefinition = root.Elements().Where(x => x.Name == MethodDefinitionSection).FirstOrDefault();
            // Keeps only the first child element of methodDefinition, as XML text; later sibling
            // elements and loose text are dropped. HasElements guarantees First finds one.
            if (methodDefinition != null && methodDefinition.HasElements)
                this.Definition = methodDefinition.Elements().First().ToString();
        }
        #endregion
        #region public methods
        public XElement Configuration()
        {
            var root = new XElement("configuration");
            // A null Application, Name or Description writes an empty element, which the
            // constructor reads back as an empty string rather than null.
            root.Add(new XElement(ApplicationDefinitionSection, new XElement(MethodFactoryIdNode, Application)));
            // RunProtocol goes in as CDATA so any markup in it stays text. A null RunProtocol
            // makes the XCData constructor throw.
            root.Add(new XElement(NotebookSection, new XElement(RunProtocolChapter, new XCData(RunProtocol))));
            root.Add(new XElement(DescriptionSection,
                new XElement(NameNode, this.Name),
                new XElement(DescriptionNode, this.Description),
                new XElement(MethodTemplateTypeNode, this.MethodTemplateType)));
            // Definition must hold exactly one root element. A null value makes StringReader
            // throw, and non-XML or several top-level elements make XElement.Load throw. A
            // Definition set by the XContainer constructor is one element's text, so it loads
            // back.
            TextReader reader = new StringReader(Definition);
            root.Add(new XElement(MethodDefinitionSection, XElement.Load(reader)));
            return root;
        }
        #endregion
    }
}
