/*
 * Builds aprog text as an ordered list of rows, each row a list of tokens joined by spaces. NewRow
 * returns a RowBuilder that adds its row to the shared collection straight away, so rows come out
 * in the order they were started. Data calls then add tokens to that row, and Complete hands back
 * the parent so the next row can be started. MdlParameter tokens get "$id" replaced by the
 * builder's id, or by their own replacement if they have one. The Fetch methods read the
 * collection and write one line per row, skipping rows left empty.
 */
using System;
using System.Globalization;
using System.Text;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;


namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    /// <summary>
    /// Utility class to build aprog contents.
    /// </summary>
    public class AprogBuilder
    {
        /// <summary>
        /// Substituted for "$id" in every MdlParameter that has no ReplaceDefinition.
        /// </summary>
        private readonly string _id;
        private RowsCollection _rowsCollection;

        public AprogBuilder(string id)
        {
            _id = id;
            _rowsCollection = new RowsCollection();
        }

        /// <summary>
        /// Joins each row's tokens with single spaces and ends each row with AppendLine. A row with
        /// no tokens writes nothing, so a row emptied by UseValues(false) leaves no blank line.
        /// </summary>
        public StringBuilder FetchResultAsStringBuilder()
        {
            var result = new StringBuilder();
            foreach (var rowCollection in _rowsCollection)
            {
                if (rowCollection.Count > 0)
                {
                    result.AppendLine(string.Join(" ", rowCollection));
                }
            }
            return result;
        }

        public string FetchResultAsString()
        {
            return FetchResultAsStringBuilder().ToString();
        }

        /// <summary>
        /// Returns the builder's live collection, not a copy, so rows added later also show up in
        /// it.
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
        /// Adds a row holding just this one token, without going through a RowBuilder.
        /// </summary>
        public AprogBuilder Row(string rowValue)
        {
            _rowsCollection.Add(new RowCollection {rowValue});
            return this;
        }

        public class RowBuilder
        {
            private readonly AprogBuilder _builder;
            private RowCollection _currentRowCollection;

            /// <summary>
            /// The row joins the parent here, before it holds any data; later Data calls change
            /// this same list, so the row keeps its place.
            /// </summary>
            public RowBuilder(AprogBuilder builder, string metadataType)
            {
                _builder = builder;
                _currentRowCollection = new RowCollection {metadataType};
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
            /// Invariant culture keeps numbers the same in every locale: 2.5 becomes "2.5" even
            /// where the current culture would write "2,5".
            /// </summary>
            public RowBuilder Data<T>(T value) where T : IFormattable
            {
                return Data(value.ToString(null, CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// For definition "%vol$id%" and builder id "7" the token is "%vol7%"; with
            /// ReplaceDefinition "x" it is "%volx%" instead.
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
            /// A non-null hotel position wins, and its ToString is written in place of the
            /// parameter.
            /// </summary>
            public RowBuilder Data(MdlParameter parameterValue, HotelPosition useThisHotelPositionInstead)
            {
                if (useThisHotelPositionInstead != null)
                {
                    return Data(useThisHotelPositionInstead.ToString());
                }

                return Data(parameterValue);
            }

            /// <summary>
            /// Only whether hotelPosition is null matters; its value is not written, and the token
            /// comes from VolumeValue with null cycle data.
            /// </summary>
            public RowBuilder Data(MdlParameter parameterValue, BaseCommand command, HotelPosition hotelPosition)
            {
                if (hotelPosition != null)
                {
                    return Data(CommandMdlGenerator.VolumeValue(command, null));
                }
                return Data(parameterValue);
            }

            /// <summary>
            /// When isVariable is true the parameter token is written; otherwise the literal value
            /// is.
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

            /// <summary>
            /// The prefix is joined to the formatted value with no space, so "x" and 3 give "x3".
            /// </summary>
            public RowBuilder Data<T>(string prefixString, T value, MdlParameter parameter, bool isVariable) where T : IFormattable
            {
                return Data(prefixString + value.ToString(null, CultureInfo.InvariantCulture), parameter, isVariable);
            }

            public RowBuilder Data(MdlParameter parameterOne, MdlParameter parameterTwo, bool useParameterTwo)
            {
                if (useParameterTwo)
                {
                    return Data(parameterTwo);
                }

                return Data(parameterOne);
            }

            public RowBuilder Data(MdlParameter parameterOne, MdlParameter parameterTwo, bool useParameterTwo, HotelPosition useThisHotelPositionInstead)
            {
                if (useThisHotelPositionInstead != null)
                {
                    return Data(useThisHotelPositionInstead.ToString());
                }
                return Data(parameterOne, parameterTwo, useParameterTwo);
            }

            /// <summary>
            /// With false, the row is emptied and removed from the parent, so it writes nothing.
            /// Later Data calls on this RowBuilder only reach the detached list.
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
