/*
 * Turns an object graph into a tree of nodes by reflection; each node holds a name, the original
 * value, a display string, a type and child nodes. ParseObjectTree picks one shape per node,
 * trying null first, then simple values, List<T>, arrays, Dictionary<K,V> and declared
 * IEnumerable<T>, and finally the public properties of any other object. It builds a child node
 * recursively for each item, entry or property. A per-thread list of the objects on the current
 * path keeps reference cycles from being walked again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DeepEqual.Syntax;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public class ObjectNode : IObjectNode, IGenericTreeNode
    {
        /// <summary>
        /// The runtime type of value decides the parsing, so value must not be null here. The
        /// overloads that take a Type accept null and give it the display string "null".
        /// </summary>
        public ObjectNode(object value)
        {
            ParseObjectTree("root", value, value.GetType());
        }
        public ObjectNode(string name, object value)
        {
            ParseObjectTree(name, value, value.GetType());
        }
        public ObjectNode(object value, Type t)
        {
            ParseObjectTree("root", value, t);
        }
        public ObjectNode(string name, object value, Type t)
        {
            ParseObjectTree(name, value, t);
        }
        private string _name;
        public string Name
        {
            get { return _name; }
        }
        
        public object OriginalValue { get; private set; }

        private string _valueAsString;
        public string ValueAsString
        {
            get { return _valueAsString; }
        }

        /// <summary>
        /// An ObjectNode itself always reports None, whatever its value.
        /// </summary>
        public ComparedNodeResult ComparedResult => ComparedNodeResult.None;

        private Type _type;

        public Type Type
        {
            get { return _type; }
        }
        /// <summary>
        /// True for any type that matches none of the shapes below, so string, primitives, enums,
        /// other structs, and interfaces other than IEnumerable&lt;T&gt; all count as values.
        /// </summary>
        public bool IsValueType
        {
            get { return (!Type.IsArray && !IsList && !IsEnumerable && !IsDictionary && !IsDictionaryEntry && !IsClass); }
        }
        /// <summary>
        /// IsList, IsEnumerable and IsDictionary match only types built from exactly List&lt;T&gt;,
        /// IEnumerable&lt;T&gt; or Dictionary&lt;K,V&gt;. A class that derives from them or
        /// implements them does not match.
        /// </summary>
        public bool IsList
        {
            get { return IsListType(Type); }
        }
        public bool IsArray
        {
            get { return Type.IsArray; }
        }
        public bool IsEnumerable
        {
            get { return IsEnumerableType(Type); }
        }
        public bool IsDictionary
        {
            get { return IsDictionaryType(Type); }
        }
        public bool IsDictionaryEntry
        {
            get { return Type == typeof(DictionaryEntry); }
        }
        private bool IsClass
        {
            get { return IsClassType(Type); }
        }
        public List<IObjectNode> Children { get; private set; }

        /// <summary>
        /// Resets Children and sets name, value and type first, so every node has a non-null child
        /// list even when parsing ends early.
        /// </summary>
        private void ParseObjectTree(string name, object value, Type type)
        {
            Children = new List<IObjectNode>();
            _name = name;
            OriginalValue = value;
            _type = type;

            if (value == null)
            {
                _valueAsString = "null";
                return;
            }
            // Simple values are tried first, so strings, numbers, dates, bools, Guids and enums
            // end here with a display string and no children.
            if (ParsePrimitiveValue(value, type))
                return;
            if(ParseList(value, type))
                return;
            if(ParseArray(value, type))
                return;
            if (ParseDictionary(value, type))
                return;

            var properties = type.GetProperties();
            // A declared IEnumerable<T> yields its items as children without a display string, and
            // its properties are not walked. Any other object shows as "{" plus ClassNameOnly plus
            // "}" and then has its properties walked.
            if (ParseEnumerable(value, type))
                return;
            else
                _valueAsString = "{" + ClassNameOnly(value) + "}";
            
            // Only properties whose type reports IsPublic are walked. Nested types report IsPublic
            // false, so properties of nested types are skipped as well.
            // Objects on the current path are kept so that a back reference is not walked again.
            if (_ancestors == null)
                _ancestors = new List<object>();
            // The value is pushed before its properties are read and popped in finally, so the
            // list holds exactly the current path even if a getter throws.
            _ancestors.Add(value);
            try
            {
                foreach (var property in properties)
                {
                    // Indexers are excluded because GetValue is called with no index arguments.
                    if (property.PropertyType.IsPublic && property.GetIndexParameters().Length == 0)
                    {
                        var propertyValue = property.GetValue(value, null);
                        // Only reference identity counts here. An equal but distinct object is
                        // still walked, and a property that points back to an ancestor produces no
                        // child at all.
                        if (propertyValue != null && _ancestors.Any(a => ReferenceEquals(a, propertyValue)))
                            continue;
                        // The declared property type is passed on. For example, a property
                        // declared as object that holds 5 matches no shape for object, so its node
                        // shows "{5}" and has no children.
                        Children.Add(new ObjectNode(property.Name, propertyValue, property.PropertyType));
                    }
                }
            }
            finally
            {
                _ancestors.RemoveAt(_ancestors.Count - 1);
            }
        }

        /// <summary>
        /// Each thread gets its own path list, which starts null on every thread; that is why
        /// ParseObjectTree creates it on first use.
        /// </summary>
        [ThreadStatic]
        private static List<object> _ancestors;

        /// <summary>
        /// Keeps the text after the last dot of ToString, so "Ns.Sub.Sample" gives "Sample". An
        /// overridden ToString that contains dots is cut the same way.
        /// </summary>
        private static string ClassNameOnly(object value)
        {
            return value.ToString().Split('.').Last();
        }
        /// <summary>
        /// Shows the declared type and the count, e.g.
        /// "System.Collections.Generic.List`1[System.Int32] Count = 2". It then adds children
        /// "[0]", "[1]", each typed by the item's runtime type, or by object for null items.
        /// </summary>
        private bool ParseList(object value, Type type)
        {
            if (IsListType(type))
            {
                var list = value as IList;
                if (list != null)
                {
                    _valueAsString = type + " Count = " + list.Count;
                    var i = 0;
                    foreach (var itemValue in list)
                    {
                        Children.Add(new ObjectNode("[" + i + "]", itemValue, itemValue?.GetType() ?? typeof(object)));
                        i++;
                    }
                }
                return true;
            }
            return false;
        }
        
        private bool ParseDictionary(object value, Type type)
        {
            // A DictionaryEntry node is claimed here with no display string and no children.
            // ParseDictionary below then adds its Key child and its Value child, in that order,
            // and the comparer reads them back by index.
            if (type == typeof(DictionaryEntry))
                return true;
            if (IsDictionaryType(type))
            {
                var dictionary = value as IDictionary;
                if (dictionary != null)
                {
                    _valueAsString = type + " Count = " + dictionary.Count;
                    var i = 0;
                    foreach (var itemValue in dictionary)
                    {
                        var dictEntryValue = (DictionaryEntry)itemValue;
                        var dictEntryObjectNode = new ObjectNode("[" + i + "]", itemValue, itemValue.GetType());
                        var keyValue = dictEntryValue.Key;
                        // Dictionary keys are never null, so the key's runtime type is read
                        // directly, while a null value falls back to object. Names carry the
                        // position, e.g. "Key[1]" and "Value[1]" for the second entry.
                        var child1 = new ObjectNode("Key[" + i + "]", keyValue, keyValue.GetType());
                        dictEntryObjectNode.Children.Add(child1);
                        var valueValue = dictEntryValue.Value;
                        var child2 = new ObjectNode("Value[" + i + "]", valueValue, valueValue?.GetType() ?? typeof(object));
                        dictEntryObjectNode.Children.Add(child2);

                        Children.Add(dictEntryObjectNode);
                        i++;
                    }
                }
                return true;
            }
            return false;
        }
        private bool ParseEnumerable(object value, Type type)
        {   
            if (IsEnumerableType(type))
            {
                var enumerable = value as IEnumerable;
                if (enumerable != null)
                {
                    var i = 0;
                    foreach (var itemValue in enumerable)
                    {
                        Children.Add(new ObjectNode("[" + i + "]", itemValue, itemValue?.GetType() ?? typeof(object)));
                        i++;
                    }
                    return true;
                }
                return false;
            }
            return false;
        }
        
        /// <summary>
        /// An element that is itself a non-string sequence gets an intermediate node typed object,
        /// with one level of its items as children. For int[][], each inner int[] gets the value
        /// "System.Int32[]", shown as "{Int32[]}", with children "[0]", "[1]" holding the ints.
        /// </summary>
        private bool ParseArray(object value, Type type)
        {   
            if (type.IsArray )
            {
                var enumObject = value as IEnumerable;
                if (enumObject != null)
                {
                    var arrayIndex = 0;
                    foreach (var item in enumObject)
                    {
                        if (item is IEnumerable enumItem && !(enumItem is string))
                        {
                            var arrayObjectNode = new ObjectNode($"[{arrayIndex}]", enumItem.ToString(), typeof(object));
                            var itemIndex = 0;
                            foreach (var enumItemValue in enumItem)
                            {
                                arrayObjectNode.Children.Add(new ObjectNode($"[{itemIndex}]", enumItemValue, enumItemValue?.GetType() ?? typeof(object)));
                                itemIndex++;
                            }
                            Children.Add(arrayObjectNode);
                        }
                        else
                        {
                            Children.Add(new ObjectNode("[" + arrayIndex+ "]", item, item?.GetType() ?? typeof(object)));
                        }

                        arrayIndex++;
                    }

                    return true;
                }
            }
            return false;
        }

        private bool ParsePrimitiveValue(object value, Type type)
        {
            var primitiveValueDisplayString = GetPrimitiveValueDisplayString(type, value);
            if (primitiveValueDisplayString != null)
            {
                _valueAsString = primitiveValueDisplayString;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches by the given type, including nullable forms. ParseObjectTree has already handled
        /// null, so each cast gets a value. Numbers and dates use the invariant culture, so 1.5
        /// becomes "1.5" in any culture; bools give "True" or "False", and strings are wrapped in
        /// quotes.
        /// </summary>
        private string GetPrimitiveValueDisplayString(Type propertyType, object value)
        {
            if (propertyType == typeof(string))
                return "\"" + (value? .ToString()) + "\"";
            if (propertyType == typeof(short) || propertyType == typeof(short?))
                return ((short) value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(int) || propertyType == typeof(int?))
                return ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(long) || propertyType == typeof(long?))
                return ((long)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(float) || propertyType == typeof(float?))
                return ((float)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(double) || propertyType == typeof(double?))
                return ((double)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(decimal) || propertyType == typeof(decimal?))
                return ((decimal)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(DateTime) || propertyType == typeof(DateTime?))
                return ((DateTime)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (propertyType == typeof(bool) || propertyType == typeof(bool?))
                return ((bool)value).ToString();
            if (propertyType == typeof(Guid) || propertyType == typeof(Guid?))
                return ((Guid)value).ToString();
            // Only non-nullable enums match, since a Nullable<E> has ValueType as its base type.
            if (propertyType.BaseType == typeof(Enum))
                return ((Enum)value).ToString();

            return null;
        }

        private bool IsDictionaryType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>);
        }
        private static bool IsListType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }
        private static bool IsEnumerableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>);
        }
        private static bool IsClassType(Type type)
        {
            return type.IsClass && type != typeof(string);
        }

        public bool IsEqualOriginalValue(IObjectNode otherObjectNode)
        {
            return OriginalValue.IsDeepEqual(otherObjectNode.OriginalValue);
        }

        /// <summary>
        /// Reads a public property named exactly "Name" from each runtime type and compares the two
        /// values with Equals, returning false if either type lacks one. Both original values, and
        /// this side's Name value, must be non-null.
        /// </summary>
        public bool IsEqualOriginalName(IObjectNode otherObjectNode)
        {
            var idProperty = OriginalValue.GetType().GetProperties().FirstOrDefault(p => p.Name.Equals("Name", StringComparison.Ordinal));
            var idProperty2 = otherObjectNode.OriginalValue.GetType().GetProperties().FirstOrDefault(p => p.Name.Equals("Name", StringComparison.Ordinal));

            if (idProperty == null || idProperty2 == null)
                return false;

            var id = idProperty.GetValue(OriginalValue);
            var otherId = idProperty2.GetValue(otherObjectNode.OriginalValue);

            return id.Equals(otherId);
        }

        /// <summary>
        /// Children and OriginalValue are ignored, so two object nodes with the same name, type and
        /// "{Sample}" display are equal whatever their properties hold. GetHashCode mixes the same
        /// three fields.
        /// </summary>
        protected bool Equals(ObjectNode other)
        {
            return string.Equals(_name, other._name) && string.Equals(_valueAsString, other._valueAsString) && Equals(_type, other._type);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ObjectNode)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (_name != null ? _name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (_valueAsString != null ? _valueAsString.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (_type != null ? _type.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
