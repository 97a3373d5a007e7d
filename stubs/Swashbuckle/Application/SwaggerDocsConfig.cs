// Small stand-in for the unserved Swashbuckle: the settings of the swagger document.
using System.Collections.Generic;

namespace Swashbuckle.Application
{
    public sealed class SwaggerDocsConfig
    {
        internal string Version { get; private set; }
        internal string Title { get; private set; }
        internal Dictionary<string, BasicAuthSchemeBuilder> BasicAuthSchemes { get; } = new Dictionary<string, BasicAuthSchemeBuilder>();
        internal bool FullTypeNameSchemaIds { get; private set; }
        internal bool EnumsAsStrings { get; private set; }
        internal List<string> XmlCommentPaths { get; } = new List<string>();
        internal bool Pretty { get; private set; }

        public BasicAuthSchemeBuilder BasicAuth(string name)
        {
            var builder = new BasicAuthSchemeBuilder();
            BasicAuthSchemes[name] = builder;
            return builder;
        }

        /// <summary>
        /// Returns nothing here. Swashbuckle returns an InfoBuilder for the document's description,
        /// contact and licence.
        /// </summary>
        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }

        public void UseFullTypeNameInSchemaIds()
        {
            FullTypeNameSchemaIds = true;
        }

        public void DescribeAllEnumsAsStrings()
        {
            EnumsAsStrings = true;
        }

        /// <summary>
        /// The file is read when the document is built, as with Swashbuckle; a missing file fails that request.
        /// </summary>
        public void IncludeXmlComments(string filePath)
        {
            XmlCommentPaths.Add(filePath);
        }

        public void PrettyPrint()
        {
            Pretty = true;
        }
    }

    public sealed class BasicAuthSchemeBuilder
    {
        internal string SchemeDescription { get; private set; }

        public BasicAuthSchemeBuilder Description(string description)
        {
            SchemeDescription = description;
            return this;
        }
    }

    public sealed class SwaggerUiConfig
    {
        internal string[] SubmitMethods { get; private set; } = { "get", "put", "post", "delete", "options", "head", "patch" };

        public void SupportedSubmitMethods(params string[] methods)
        {
            SubmitMethods = methods;
        }
    }
}
