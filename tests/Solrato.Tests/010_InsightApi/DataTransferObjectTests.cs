/*
 * Each test calls the conversion helpers and constructors directly. RoundTrip passes objects
 * through DataContractJsonSerializer, so the checks see only what survives JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using Solrato.Insight.Api;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Xunit;

namespace Solrato.Tests.InsightApi
{
    /// <summary>
    /// The rules the evaluation data transfer objects carry on the wire: enums as type and value
    /// names, doubles as little-endian Base64, and backslash-separated paths.
    /// </summary>
    public sealed class DataTransferObjectTests
    {
        [Fact]
        public void TableColumnCarriesEnumsAsNamesThatMapBack()
        {
            var column = new TableColumn(TableColumnType.Number, NumberFormat.TwoDecimals, "Kd");

            // EnumType holds the enum's type name and Value its member name; ToEnum<T> reads the
            // pair back into the enum.
            Assert.Equal("TableColumnType", column.ColumnType.EnumType);
            Assert.Equal("Number", column.ColumnType.Value);
            Assert.Equal(NumberFormat.TwoDecimals, EnumDataConverter.ToEnum<NumberFormat>(column.NumberFormat));
        }

        [Fact]
        public void EveryDataTransferObjectEnumMapsBackByItsName()
        {
            // Enum.GetValues returns values sorted by underlying value. Each listed enum's lowest
            // value is written as name data and read back by ToEnumBase, which must find the type
            // from its name alone.
            foreach (var type in ReflectionSupport.GetDataTransferObjectEnumTypes())
            {
                var value = (Enum)Enum.GetValues(type).GetValue(0);
                var data = new EnumData { EnumType = type.Name, Value = value.ToString() };

                Assert.Equal(value, EnumDataConverter.ToEnumBase(data));
            }
        }

        [Fact]
        public void EnumOutsideTheDataTransferObjectsIsRefused()
        {
            // DayOfWeek is not one of the data transfer object enums, so converting it is refused.
            Assert.Throws<InvalidOperationException>(() => DayOfWeek.Monday.ToEnumData());
        }

        [Fact]
        public void DoublesTravelAsLittleEndianBase64()
        {
            Assert.Equal("AAAAAAAA8D8=", new DoubleBase64(1.0).ValueBase64);

            var cell = TableCellValueDouble.CreateApiTableCellValueDouble(-2.5);
            var copy = RoundTrip(cell);
            Assert.Equal(-2.5, copy.Value.Value);

            // A null cell value survives the JSON round trip as null and does not become zero.
            var empty = RoundTrip(TableCellValueDouble.CreateApiTableCellValueDouble(null));
            Assert.Null(empty.Value.Value);

            var values = new List<double> { 0.5, double.NaN, -1e300 };
            // The second object is created empty and given only the first's Base64 text. Its
            // Values are decoded from that text, NaN and −1e300 included.
            var array = new DoubleArrayBase64(new List<double>()) { ValuesBase64 = new DoubleArrayBase64(values).ValuesBase64 };
            Assert.Equal(values, array.Values);
        }

        [Fact]
        public void FloatsKeepTheirDecimalValue()
        {
            // Widening 0.1f with a plain cast gives about 0.10000000149, so an exact 0.1 here
            // means the factory keeps the float's decimal value.
            Assert.Equal(0.1, DoubleBase64Factory.CreateDoubleBase64(0.1f).Value);
            Assert.True(double.IsNaN(DoubleBase64Factory.CreateDoubleBase64(float.NaN).Value));
        }

        [Fact]
        public void InfiniteFloats_BecomeInfiniteDoubles()
        {
            Assert.Equal(double.PositiveInfinity, DoubleBase64Factory.CreateDoubleBase64(float.PositiveInfinity).Value);
            Assert.Equal(double.NegativeInfinity, DoubleBase64Factory.CreateDoubleBase64(float.NegativeInfinity).Value);
        }

        [Theory]
        [InlineData("\\Projects\\Run 1", new[] { "Projects", "Run 1" })]
        [InlineData("a\\\\b\\c", new[] { "a\\b", "c" })]
        public void PathsSplitAndJoinWithEscapedBackslashes(string path, string[] segments)
        {
            Assert.Equal(segments, path.SplitPathToList());
            Assert.Equal(segments, segments.ToList().ToBackslashSeparatedPath().SplitPathToList());
            Assert.Equal(segments.Last(), path.SplitPathToList().GetFileName());
        }

        static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // Writing leaves the stream at its end, so it is rewound before reading.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
