using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Xml;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    /// <summary>
    /// This class represents the dll tag within SolratoMethodLibrary.xml file.
    /// </summary>
    [Export]
    public class MethodCategory
    {
        /// <summary>
        /// Attribute name for category
        /// </summary>
        public const string CategoryAttribute = "category";
        /// <summary>
        /// Attribute name for id
        /// </summary>
        private const string IdAttribute = "id";
        /// <summary>
        /// Attribute name for name
        /// </summary>
        private const string NameAttribute = "name";
        /// <summary>
        /// Attribute name for directory
        /// </summary>
        private const string DirectoryAttribute = "directory";
        /// <summary>
        /// Gets the Method Category Id attribute.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets the Method Category Name attribute.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets Method Category Directory attribute.
        /// </summary>
        public string Directory
        {
            get
            {
                return _directory;
            }
        }

        /// <summary>
        /// Gets list of methods inside the category
        /// </summary>
        public Dictionary<string, MethodCategory> MethodCategories
        {
            get
            {
                 return _categories;
            }
        }

        private readonly string _id;
        private readonly string _name;
        private readonly string _directory;
        private readonly Dictionary<string, MethodCategory> _categories;

        /// <summary>
        /// Initializes a new instance of the MethodCategory class.
        /// </summary>
        /// <param name="categoryNode">The XML node that represents a method category tag within the method library.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId="System.Xml.XmlNode")]
        public MethodCategory(XmlNode categoryNode)
        {
            // A null node is rejected up front, so every MethodCategory is built from an actual
            // XML node.
            if (categoryNode == null)
            {
                throw new ArgumentNullException("categoryNode");
            }

            // When the node has no attribute collection, Id, Name and Directory stay null, and
            // such a category cannot be stored as a child because a dictionary key must not be
            // null.
            if (categoryNode.Attributes != null)
            {
                // GetNamedItem returns null for a missing attribute, so each of id, name and
                // directory must be present on the tag or reading Value throws
                // NullReferenceException.
                _id = categoryNode.Attributes.GetNamedItem(IdAttribute).Value;
                _name = categoryNode.Attributes.GetNamedItem(NameAttribute).Value;
                _directory = categoryNode.Attributes.GetNamedItem(DirectoryAttribute).Value;
            }

            _categories = new Dictionary<string, MethodCategory>();
            
            // Only direct children are visited here; deeper levels are read by the recursive
            // constructor call, so the whole nested tree is built in one pass.
            foreach (XmlNode node in categoryNode)
            {
                // The match is an ordinal, case-sensitive comparison against the element name, so
                // a tag spelled "Category" is skipped without error.
                if (node.Name.Equals(CategoryAttribute))
                {
                    MethodCategory dynamicMethod = new MethodCategory(node);
                    // Children are keyed by Id, so two sibling categories with the same id make
                    // Add throw ArgumentException and abort the whole load.
                    _categories.Add(dynamicMethod.Id, dynamicMethod);
                }
            }
        }
    }
}
