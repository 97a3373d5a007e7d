/*
 * Builds line-oriented text made of rows of space-separated tokens. AprogBuilder holds the rows in
 * order, and each RowBuilder appends one row to that list as soon as it is created and then adds
 * tokens to it. Calls chain in a fluent style: NewRow(tag) returns a RowBuilder, Data calls add
 * tokens, and Complete returns the owning builder. MdlParameter supplies tokens that are
 * templates, where "$id" is replaced either with the builder's id or with a per-parameter
 * replacement. The fetch methods turn the rows into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    /// <summary>
    /// A token template: "$id" in the definition is replaced when the token is generated.
    /// </summary>
    public struct MdlParameter
    {
        private readonly string _definition;

        public string ReplaceDefinition { get; }

        public MdlParameter(string definition)
        {
            _definition = definition;
            ReplaceDefinition = null;
        }
        
        public MdlParameter(string definition, string replaceDefinition)
        {
            _definition = definition;
            ReplaceDefinition = replaceDefinition;
        }

        /// <summary>
        /// Example: definition "p$id" with id "7" gives "p7". Every occurrence of "$id" is
        /// replaced.
        /// </summary>
        public string GenerateParameter(string id)
        {
            return _definition.Replace("$id", id);
        }
    }

    public class RowCollection : List<string>
    {
    }

    public class RowsCollection : List<RowCollection>
    {
    }

    public class AprogBuilder
    {
        private readonly string _id;
        /// <summary>
        /// Every row created through NewRow or Row is added here immediately, so row order follows
        /// call order.
        /// </summary>
        private RowsCollection _rowsCollection;

        public AprogBuilder(string id)
        {
            _id = id;
            _rowsCollection = new RowsCollection();
        }

        /// <summary>
        /// Writes one line per row, with its tokens joined by single spaces. Empty rows are
        /// skipped, so a row cleared through UseValues(false) prints nothing.
        /// </summary>
        public StringBuilder FetchResultAsStringBuilder()
        {
            var stringBuilder = new StringBuilder();
            foreach (var row in _rowsCollection)
            {
                if (row.Count <= 0) continue;

                stringBuilder.AppendLine(string.Join(" ", row));
            }
            return stringBuilder;
        }

        public string FetchResultAsString()
        {
            return FetchResultAsStringBuilder().ToString();
        }

        /// <summary>
        /// Returns the live collection rather than a snapshot, so later NewRow or Row calls also
        /// show up in what the caller holds.
        /// </summary>
        public RowsCollection FetchResult()
        {
            return _rowsCollection;
        }

        public RowBuilder NewRow(string metadataTag)
        {
            return new RowBuilder(this, metadataTag);
        }
        
        /// <summary>
        /// Adds a row that holds one token, with no metadata tag in front of it.
        /// </summary>
        public AprogBuilder Row(string rowValue)
        {
            _rowsCollection.Add(new RowCollection{rowValue});
            return this;
        }

        public class RowBuilder
        {
            private readonly AprogBuilder _builder;
            private RowCollection _currentRowCollection;

            /// <summary>
            /// The metadata tag becomes the row's first token. The row is registered with the
            /// builder here, so it appears in the output even if Complete is never called.
            /// </summary>
            public RowBuilder(AprogBuilder builder, string metadataType)
            {
                _builder = builder;
                _currentRowCollection = new RowCollection
                {
                    metadataType
                };
                _builder._rowsCollection.Add(_currentRowCollection);
            }

            public AprogBuilder Complete()
            {
                return _builder;
            }

            public RowBuilder Data(string value)
            {
                _currentRowCollection.Add(value);
                return this;
            }

            /// <summary>
            /// Formats with the invariant culture, so 1.5 always becomes "1.5" and never "1,5",
            /// whatever the current culture.
            /// </summary>
            public RowBuilder Data<T>(T value) where T : IFormattable
            {
                return Data(value.ToString(null, CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// With no replacement definition, "$id" takes the builder's id. Otherwise it takes
            /// ReplaceDefinition.
            /// </summary>
            public RowBuilder Data(MdlParameter value)
            {
                if (value.ReplaceDefinition == null)
                {
                    return Data(value.GenerateParameter(_builder._id));
                }

                return Data(value.GenerateParameter(value.ReplaceDefinition));
            }

            /// <summary>
            /// isVariable picks the parameter template over the literal value.
            /// </summary>
            public RowBuilder Data(string value, MdlParameter parameter, bool isVariable)
            {
                if (isVariable)
                {
                    return Data(parameter);
                }
                return Data(value);
            }

            public RowBuilder Data<T>(T value, MdlParameter parameter, bool isVariable) where T : IFormattable
            {
                return Data(value.ToString(null, CultureInfo.InvariantCulture), parameter, isVariable);
            }

            public RowBuilder Data(MdlParameter parameterOne, MdlParameter parameterTwo, bool useParameterTwo)
            {
                if (useParameterTwo)
                {
                    return Data(parameterTwo);
                }
                return Data(parameterOne);
            }

            /// <summary>
            /// Passing false discards the whole row, including its metadata tag, by emptying it and
            /// removing it from the builder. Data added afterwards goes into the detached list and
            /// never reaches the output.
            /// </summary>
            public RowBuilder UseValues(bool useValue)
            {
                if (!useValue)
                {
                    _currentRowCollection.Clear();
                    _builder._rowsCollection.Remove(_currentRowCollection);
                }

                return this;
            }
        }
    }
}
