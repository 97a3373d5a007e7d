using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    /// <summary>
    /// An item in the tree structure of a AnalysisResult.Result, each item is a container for a variable.
    /// </summary>
    /// <remarks>
    /// The XML format is something like this:
    /// <para>
    ///<?xml version="1.0" encoding="iso8859-1" ?>
    /// <result name="Base" value="" type="string">
    ///		<result name="FileName" value="C:\Results\Analyte\02062616-03-Capture LL10 (A1 - A3; B1 - B3)_AF2_RU1489.13.txt" type="string" />
    ///		<result name="SegmentNumber" value="5" type="double" />
    ///		<result name="Analyte" value="" type="string">
    ///			<result name="Peak" value="62.36" type="double" />
    ///			<result name="Weber" value="True" type="boolean" />
    ///			<result name="Factor" value="10" type="double" />
    ///			<result name="DoseResponse" value="" type="string">
    ///				<result name="Rsquared" value="0.9946" type="double" />
    ///				<result name="Asymmetry" value="4" type="double" />
    ///				<result name="EC50" value="10.055625670183" type="double" />
    ///				<result name="100Slope" value="-5.49612781173802" type="double" />
    ///				<result name="200Slope" value="-5.4961278117392" type="double" />
    ///			</result>
    ///			<result name="PositiveControl" value="" type="string">
    ///				<result name="Rsquared" value="0.9991" type="double" />
    ///				<result name="Dose" value="2" type="double" />
    ///				<result name="Peak" value="99.44" type="double" />
    ///				<result name="Result" value="True" type="boolean" />
    ///			</result>
    ///			<result name="Target" value="0.1031" type="double" />
    ///		</result>
    ///	</result>
    /// </para>
    /// </remarks>
    public class ResultItem
    {
        /// <summary>
        /// Path segments are trimmed of only spaces and tabs, so other whitespace stays part of a
        /// name and must match exactly.
        /// </summary>
        private static readonly char[] SpaceCharactersSt = new []{' ', '\t'};
        /// <summary>
        /// The list keeps insertion order for XML output and iteration, and the dictionary gives
        /// lookup by name. Both must always be updated together.
        /// </summary>
        private readonly List<ResultItem> _subitems = new List<ResultItem>();
        /// <summary>
        /// Lookup is case-insensitive, so two children whose names differ only in case count as a
        /// duplicate, and adding the second one throws.
        /// </summary>
        private readonly Dictionary<string, ResultItem> _subItemDictionary = new Dictionary<string, ResultItem>(StringComparer.OrdinalIgnoreCase);
        private string _name;
        private Token _value;
        private string _format;
        private readonly ResultItem _parent;

        #region Xml constants
        private const string XmlVersion = "1.0";

        /// <summary>
        /// Iso8859-1 (Latin-1) is a standard character encoding that supports 26 languages. To specify this four our xml it should be
        /// specified in the xml header like this: <?xml version="1.0" encoding="iso8859-1" ?>. 
        /// </summary>
        private const string XmlEncoding = "iso8859-1";
        private const string ResultNode = "result";
        private const string NameAttribute = "name";
        private const string ValueAttribute = "value";
        private const string TypeAttribute = "type";
        private const string FormatAttribute = "format";
        private const string TypeDouble = "double";
        private const string TypeBoolean = "boolean";
        private const string TypeString = "string";
        private const string BooleanTrue = "true";
        private const string BooleanFalse = "false";
        #endregion
        /// <summary>
        /// A node made here has a null value, which marks it as a title node until a value is
        /// assigned through GetOrCreateResultItem.
        /// </summary>
        internal ResultItem(ResultItem parent, string name)
        {
            _name = name;
            _value = null;
            _parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultItem"/> class.
        /// </summary>
        /// <param name="xmlNode">The XML node is either a true <i>result</i> node or a xml node
        /// that should contains exactly one <i>result</i> child node.</param>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode")]
        public ResultItem(XmlNode xmlNode) : this(xmlNode, null)
        {
        }

        private ResultItem(XmlNode xmlNode, ResultItem parent)
        {
            _parent = parent;
            if (xmlNode == null)
            {
                throw new ArgumentNullException("xmlNode");
            }

            // A non-result node is treated as a wrapper, such as a document. It must hold exactly
            // one direct result child, which then becomes the node parsed.
            if (xmlNode.Name != ResultNode)
            {
// ReSharper disable once PossibleNullReferenceException
// ReSharper disable once AssignNullToNotNullAttribute
                XmlNodeList nodeList = xmlNode.SelectNodes(ResultNode);
                if (nodeList == null || nodeList.Count == 0)
                {
                    throw new RtfReportException(RtfReportExceptionType.NoResultXmlNodesFound);
                }

                if (nodeList.Count > 1)
                {
                    throw new RtfReportException(RtfReportExceptionType.OnlyOneRootResultXmlNodeIsAllowed);
                }

                xmlNode = nodeList.Item(0);
            }

// ReSharper disable once PossibleNullReferenceException
            if (xmlNode == null || xmlNode.Attributes == null)
            {
                throw new RtfReportException(RtfReportExceptionType.NoResultXmlNodesFound);
            }

            XmlAttribute nameAttribute = xmlNode.Attributes[NameAttribute];
            // Name, type and value attributes are read without null checks, so a node missing one
            // of them throws a NullReferenceException here.
            _name = nameAttribute.Value;                  // Check for a name attribute is done in ValidateXmlDocument.
            XmlAttribute typeAttribute = xmlNode.Attributes[TypeAttribute];
            XmlAttribute valueAttribute = xmlNode.Attributes[ValueAttribute];

            // The type names and the boolean literals are compared case-sensitively, so "True"
            // with a capital T is rejected as an invalid boolean.
            switch (typeAttribute.Value)
            {
                case TypeBoolean:
                    switch (valueAttribute.Value)
                    {
                        case BooleanFalse:
                            _value = new Token(false);
                            break;
                        case BooleanTrue:
                            _value = new Token(true);
                            break;
                        default:
                            throw new RtfReportException(RtfReportExceptionType.InvalidResultXmlBooleanValue, valueAttribute.Value);
                    }
                    break;
                case TypeDouble:
                    double number;
                    // Doubles are parsed with the invariant culture to match CreateXmlNode, which
                    // writes them the same way. For example "62.36" always reads back as 62.36
                    // whatever the machine locale.
                    if (!double.TryParse(valueAttribute.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out number))
                    {
                        throw new RtfReportException(RtfReportExceptionType.InvalidResultXmlDoubleValue);
                    }
                    _value = new Token(number);
                    break;
                case TypeString:
                    _value = new Token(valueAttribute.Value);
                    break;
                default:
                    throw new RtfReportException(RtfReportExceptionType.InvalidResultXmlTypeAttribute);
            }

            XmlAttribute formatAttribute = xmlNode.Attributes[FormatAttribute];
            if (formatAttribute != null)
            {
                _format = formatAttribute.Value;
            }

            // Process the sub items.
            foreach (XmlNode tmpXmlNode in xmlNode.ChildNodes)
            {
                if (tmpXmlNode.Name == ResultNode)
                {
                    // Sub items built from XML get this item as their parent, so Path, Root and
                    // ".." reach the ancestors.
                    ResultItem subItem = new ResultItem(tmpXmlNode, this);
                    _subItemDictionary.Add(subItem.Name, subItem);
                    _subitems.Add(subItem);
                }
            }
        }

        // AccessAsElementOnly
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name => _name;

        // AccessAsElementOnly
        /// <summary>
        /// Gets the value. If the value is null then the result item is a virtual title item.
        /// </summary>
        /// <value>The value.</value>
        public Token Value => _value;

        // AccessAsElementOnly
        /// <summary>
        /// Gets the format string.
        /// </summary>
        public string FormatString => _format;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public ResultItem Parent => _parent;

        // AccessAsElementOnly
        /// <summary>
        /// Gets the root.
        /// </summary>
        /// <value>The root.</value>
        public ResultItem Root => (_parent == null) ? this : _parent.Root;

        /// <summary>
        /// Gets the sub items.
        /// </summary>
        /// <value>The sub items.</value>
        public IReadOnlyCollection<ResultItem> Subitems => _subitems;

        // AccessAsElementOnly
        /// <summary>
        /// Gets the path of the current item.
        /// </summary>
        /// <value>The path.</value>
        public string Path
        {
            // The path is built leaf first by inserting at the front, so each name is preceded by
            // a backslash. Root "Base" with child "Analyte" gives "\Base\Analyte".
            get
            {
                var path = new StringBuilder("");
                var item = this;
                // ReSharper disable once LoopVariableIsNeverChangedInsideLoop
                while (true)
                {
                    path.Insert(0, item.Name);
                    path.Insert(0, @"\");
                    if (item.Parent == null)
                    {
                        return path.ToString();
                    }
                    item = item.Parent;
                }
            }
        }

        // AccessAsElementOnly
        /// <summary>
        /// Gets the formatted value of the current result item.
        /// </summary>
        /// <param name="numberFormat">The number format, if it is <i>null</i> then the <i>NumberFormatInfo.CurrentInfo</i> is used.</param>
        /// <returns>The formatted value of this result item.</returns>
        public string GetFormattedValue(NumberFormatInfo numberFormat)
        {
            // A null value means a title-only node, so null is returned rather than an empty
            // string.
            if (_value == null)
            {
                return null;
            }

            if (_format != null)
            {
                var fmt = new VariableFormat(_format);
                // The same NumberFormatInfo is passed as both format arguments of
                // VariableFormat.Format.
                return fmt.Format(_value, numberFormat, numberFormat);
            }
            return _value.GetString(numberFormat);
        }

        /// <summary>
        /// Determines whether the result item is empty, i.e. neither has a direct value, nor has sub items.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the result item is emtpy; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEmpty()
        {
            return (_value == null) && (_subitems.Count == 0);
        }

        /// <summary>
        /// Determines whether [contains] [the specified path].
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// 	<c>true</c> if [contains] [the specified path]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsPath(string path)
        {
            return MyGetOrCreate(path, false) != null;
        }

        /// <summary>
        /// Gets the result item with the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The found result item.</returns>
        /// <exception cref="RtfReportException">An RtfReportException is throw if the path cannot be found.</exception>
        public ResultItem GetResultItem(string path)
        {
            ResultItem resultItem = MyGetOrCreate(path, false);
            if (resultItem == null)
            {
                throw new RtfReportException(RtfReportExceptionType.ResultItemPathNotFound, path);
            }

            return resultItem;
        }

        /// <summary>
        /// Gets the or create result item. If it already exists then it is returned, otherwise it is created.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The found or created result item.</returns>
        public ResultItem GetOrCreateResultItem(string path)
        {
            return MyGetOrCreate(path, true);
        }

        /// <summary>
        /// Gets the or create result item.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="value">The value.</param>
        /// <returns>The found or created result item.</returns>
        public ResultItem GetOrCreateResultItem(string path, Token value)
        {
            ResultItem resultItem = MyGetOrCreate(path, true);

            // Assigning a plain value clears any earlier format, so the stored format can't be
            // applied to a value of another kind.
            resultItem._value = value;
            resultItem._format = null;

            return resultItem;
        }

        internal ResultItem GetOrCreateResultItem(string path, Token value, VariableFormat format)
        {
            ResultItem resultItem = MyGetOrCreate(path, true);

            resultItem._value = value;
            // The format is stored in its saved string form so it can be written out unchanged as
            // the format attribute.
            resultItem._format = format.GetSaveString();

            return resultItem;
        }

        internal void Rename(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Creates the XML node. It uses the current (this) item as the root and traverses all subitems
        /// and generates appropriate xml result element childs.
        /// </summary>
        /// <param name="xmlDocument">The xml document.</param>
        /// <returns>The created XmlNode, this should be considered as the root XmlNode.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode")]
        public XmlNode CreateXmlNode(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            XmlElement resultElement = xmlDocument.CreateElement(ResultNode);
            resultElement.SetAttribute(NameAttribute, _name);

            // A null value is saved as an empty string of type string. On reload it becomes a
            // string Token, not null, so a title node does not round-trip as a title.
            string type = TypeString;
            string value = "";
            if (_value != null)
            {
                if (_value.IsBoolean())
                {
                    type = TypeBoolean;
                    value = _value.GetBoolean() ? BooleanTrue : BooleanFalse;
                }
                else
                {
                    if (_value.IsNumber())
                    {
                        type = TypeDouble;
                    }
                    // Numbers are written with the invariant culture so the double parse in the
                    // XML constructor accepts them.
                    value = _value.GetString(NumberFormatInfo.InvariantInfo);
                }
            }
            resultElement.SetAttribute(TypeAttribute, type);
            resultElement.SetAttribute(ValueAttribute, value);
            if (_format != null)
            {
                resultElement.SetAttribute(FormatAttribute, _format);
            }

            foreach (ResultItem subitem in _subitems)
            {
                resultElement.AppendChild(subitem.CreateXmlNode(xmlDocument));
            }


            return resultElement;
        }

        /// <summary>
        /// Converts the content of the result items and it's sub results items to XML.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            var xmlDocument = new XmlDocument();
            // The declaration names iso8859-1, but OuterXml returns a .NET string, so the encoding
            // only matters to whoever writes these characters to bytes.
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration(XmlVersion, XmlEncoding, string.Empty));
            xmlDocument.AppendChild(CreateXmlNode(xmlDocument));
            // OuterXml has no indentation, so the output is a single line.
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Gets the or creates a result item with the given path.
        /// </summary>
        /// <param name="path">
        /// The path of the result element. Only a single element with the same name is allowed for each level. If a path element
        /// starts with a '\' the search is for its roots sub elements, otherwise it is for the current elements sub elements.
        /// E.g. "FileOpen:0\CurveFit\RSquared"
        /// </param>
        /// <param name="create">
        /// Indicates if the resultelement with the given path should be created if it doesn't already exist.
        /// </param>
        /// <returns>The requested result element.</returns>
        public ResultItem MyGetOrCreate(string path, bool create)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // In some cases the result items are used as file systems like structures (a8k structures). To make this easier to
            // understand the regular file path separator backslash (\) has been changed to forward slash (/). Thus both backslash and
            // forward slash is supported now as file path separator. The previous code (see the CVS system) always fixed forward slash (/) to backslash (\)
            // in this method, that's why we don't have to check every other method using paths to fix it (because it then already has
            // been fixed here). The only reason to do this check first here is to speed up the check of the forward slash
            // presence which normally is not present.                        
            if (path.IndexOf("/", StringComparison.Ordinal) >= 0)
            {
                path = path.Replace('/', '\\');
            }

            // A leading backslash makes the path absolute: the rest is resolved from Root.
            if (path.StartsWith(@"\", StringComparison.Ordinal))
            {
                return Root.MyGetOrCreate(path.Substring(1), create);
            }

            string name;
            int offset = path.IndexOf('\\');
            if (offset >= 0)
            {
                name = path.Substring(0, offset).Trim(SpaceCharactersSt);
                path = path.Substring(offset + 1).Trim(SpaceCharactersSt);
                // After trimming, a segment that starts with a backslash would be an empty name,
                // as in "A\\B", so it is rejected.
                if (path.StartsWith(@"\", StringComparison.Ordinal))
                {
                    throw new RtfReportException(RtfReportExceptionType.ResultItemPathMayContainsDoubleSlashes);
                }
            }
            else
            {
                name = path;
                path = "";
            }

            // Any name starting with a dot must be exactly "." or "..". A name like ".x" throws,
            // so child names can't begin with a dot.
            if (name.StartsWith(@".", StringComparison.Ordinal))
            {
                switch (name)
                {
                    case ".":
                        return MyGetOrCreate(path, create);
                    // ".." above the top throws rather than staying at the top. The break goes on
                    // to the parent lookup after the switch.
                    case @"..":
                        if (_parent == null)
                        {
                            throw new RtfReportException(RtfReportExceptionType.RelativePathBeyondRootLevel);
                        }
                        break;
                    default:
                        throw new RtfReportException(RtfReportExceptionType.InvalidRelativeResultItemPath, name);
                }
                return _parent.MyGetOrCreate(path, create);
            }

            // A segment matching this item's own name, ignoring case, resolves to the item itself
            // and not to a child. So in "Base\Base", the second "Base" never reaches a child named
            // Base. An empty segment, for example from a trailing backslash, also stays here.
            if (name.Length == 0 || String.Equals(name, _name, StringComparison.OrdinalIgnoreCase))
            {
                if (path.Length > 0)
                {
                    // The rest of the path is resolved against this same item, so its first
                    // segment may again match this item's name.
                    return MyGetOrCreate(path, create);
                }

                return this;
            }

            ResultItem parent;
            if (_subItemDictionary.ContainsKey(name))
            {
                parent = _subItemDictionary[name];
            } 
            else if (create)
            {
                // Missing intermediate segments are created too, so one call can build a whole
                // chain of title nodes.
                parent = new ResultItem(this, name);
                _subItemDictionary.Add(name, parent);
                _subitems.Add(parent);
            }
            else
            {
                return null;
            }

            if (path.Length > 0)
            {
                return parent.MyGetOrCreate(path, create);
            }

            return parent;
        }
    }
}
