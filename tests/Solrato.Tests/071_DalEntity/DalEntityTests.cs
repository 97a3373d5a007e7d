/*
 * Tests entity-layer helpers without a database: sequential ids checked against SqlGuid ordering,
 * curve values carried through save preparation and read back, dip warning lookups, x axes rebuilt
 * from delta steps, default classification names, instrument type parsing and truncating text for
 * database columns. The compression choice is a static setting on PrepareCurvesForSaving, so every
 * test that prepares a curve sets it first rather than relying on another test's value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.DalEntity
{
    /// <summary>
    /// New ids sort in creation order the way SQL Server orders uniqueidentifier columns.
    /// </summary>
    public class SequentialGuidGeneratorTests
    {
        [Fact]
        public void NewSequentialGuid_SortsInCreationOrderUnderSqlServerOrdering()
        {
            // 2000 ids are generated back to back; comparing each neighbouring pair catches a
            // single id out of order anywhere in the run.
            var guids = Enumerable.Range(0, 2000).Select(_ => SequentialGuidGenerator.NewSequentialGuid()).ToList();

            for (var i = 1; i < guids.Count; i++)
            {
                // SqlGuid compares the bytes in SQL Server's order, starting from the last six
                // bytes, unlike Guid.CompareTo, so this checks the order the database will see.
                Assert.True(new SqlGuid(guids[i - 1]).CompareTo(new SqlGuid(guids[i])) < 0, $"guid {i} does not sort after guid {i - 1}");
            }
        }
    }

    /// <summary>
    /// Curve values prepared for saving (encoded, compressed, algorithm noted in the metadata)
    /// come back unchanged when the curve is read again.
    /// </summary>
    public class CurveDataGeneratorTests
    {
        [Theory]
        [InlineData(CompressionAlgorithm.None, "System.Single")]
        [InlineData(CompressionAlgorithm.Gzip, "System.Single")]
        [InlineData(CompressionAlgorithm.Lzma, "System.Single")]
        [InlineData(CompressionAlgorithm.Gzip, "System.Int32")]
        [InlineData(CompressionAlgorithm.Lzma, "System.Int32")]
        public void PrepareForSave_ThenCreateXyValues_GivesTheMeasuredValues(CompressionAlgorithm algorithm, string yType)
        {
            var cycle = new Cycle();
            // Every value here is exact in binary floating point, so the read-back values can be
            // compared without tolerance.
            var curve = new Curve { YType = yType, YvalueList = { 1.25, -3.5, 100.0625 }, XvalueList = { 0.5f, 1f, 1.5f } };
            cycle.Curves.Add(curve);
            // The setting stays in effect after this test ends, which is why each curve test sets
            // its own.
            PrepareCurvesForSaving.SelectedCompressionAlgorithm = algorithm;

            PrepareCurvesForSaving.PrepareForSave(cycle);
            // Clearing both lists means the values read back can come only from what
            // PrepareForSave stored.
            curve.YvalueList = null;
            curve.XvalueList = null;
            var values = curve.CreateXyValues();

            // The metadata entry holds the enum name, the same form CompressionAlgorithmFromString
            // reads back.
            Assert.Equal(algorithm.ToString(), curve.CurveMetaDataCollection.Single(m => m.Key == "CompressionAlgorithm").Value);
            Assert.Equal(new[] { 0.5f, 1f, 1.5f }, values.XValues.ToArray());
            Assert.Equal(new[] { 1.25, -3.5, 100.0625 }, values.YValues.ToArray());
        }

        [Fact]
        public void ConvertByteToDouble_CompressedXValues_GivesTheMeasuredValues()
        {
            var cycle = new Cycle();
            var curve = new Curve { YType = "System.Single", YvalueList = { 1.25, -3.5, 100.0625 }, XvalueList = { 0.5f, 1f, 1.5f } };
            cycle.Curves.Add(curve);
            PrepareCurvesForSaving.SelectedCompressionAlgorithm = CompressionAlgorithm.Gzip;
            PrepareCurvesForSaving.PrepareForSave(cycle);
            curve.YvalueList = null;
            curve.XvalueList = null;

            // Decoding is called explicitly here, and CreateXyValues afterwards must still give
            // the original x values.
            curve.ConvertByteToDouble();

            Assert.Equal(new[] { 0.5f, 1f, 1.5f }, curve.CreateXyValues().XValues.ToArray());
        }

        [Fact]
        public void IsBadData_RangeStartsBeforeTheFirstWarning_IsAnswered()
        {
            // One warning at index 2 with flag 1; the x values 0 to 3 sit at indexes 0 to 3.
            var handler = new DipWarningsHandler(new[] { new DipWarning { Index = 2, Flag = 1 } });
            var xValues = new List<float> { 0f, 1f, 2f, 3f }.AsReadOnly();

            // The range 0 to 1 ends before index 2 and is not bad; 0 to 3 covers index 2 and is.
            Assert.False(handler.IsBadData(xValues, 0f, 1f));
            Assert.True(handler.IsBadData(xValues, 0f, 3f));
        }

        [Fact]
        public void CreateXyValues_RebuildsXAxisFromDeltaSteps()
        {
            var curve = new Curve { YvalueList = { 1, 2, 3, 4, 5 } };
            curve.XDeltaValues.Add(new XDeltaValue { Index = 0, DeltaValue = 0.5m, Offset = 0m });
            // Trace: from index 0 with offset 0 and step 0.5, indexes 0 to 3 give 0, 0.5, 1, 1.5;
            // from index 3 the step becomes 1, so index 4 gives 1.5 + 1 = 2.5.
            curve.XDeltaValues.Add(new XDeltaValue { Index = 3, DeltaValue = 1m });

            Assert.Equal(new[] { 0f, 0.5f, 1f, 1.5f, 2.5f }, curve.CreateXyValues().XValues.ToArray());
        }

        [Fact]
        public void GetDipWarningsValues_SpreadsEachFlagUpToTheNextWarning()
        {
            var curve = new Curve();
            curve.DipWarnings.Add(new DipWarning { Index = 3, Flag = 2 });
            // Warnings are added out of index order; flag 0 from index 0 fills indexes 0 to 2 and
            // flag 2 from index 3 fills indexes 3 and 4, so the entries are put in index order
            // before spreading.
            curve.DipWarnings.Add(new DipWarning { Index = 0, Flag = 0 });

            Assert.Equal(new[] { 0, 0, 0, 2, 2 }, curve.GetDipWarningsValues(5));
        }

        [Theory]
        [InlineData(null, CompressionAlgorithm.None)]
        [InlineData("Lzma", CompressionAlgorithm.Lzma)]
        [InlineData("gzip", CompressionAlgorithm.Gzip)]
        public void CompressionAlgorithmFromString_ReadsStoredName(string value, CompressionAlgorithm expected)
        {
            // A null name gives None, and "gzip" in lower case still matches Gzip.
            Assert.Equal(expected, value.CompressionAlgorithmFromString());
        }

        [Fact]
        public void Dip_DiodeValuesStoredAsBytes_GiveOneBasedXPositions()
        {
            // Setting YValuesInteger stores the integers as bytes; reading gives them back, and
            // the x positions count from 1 to the number of values.
            var dip = new Dip { YValuesInteger = new[] { 7, -3, 12 } };

            Assert.Equal(new[] { 7, -3, 12 }, dip.YValuesInteger);
            Assert.Equal(new[] { 1, 2, 3 }, dip.XValuesInteger);
        }
    }

    /// <summary>
    /// Default category names of prediction models, instrument type names and item names.
    /// </summary>
    public class EntityRulesTests
    {
        [Fact]
        public void AddDefaultClassificationNames_AddsOrderedCategoriesOnce()
        {
            // The id is set so the test can check that each added name carries the model's id.
            var model = new PredictionModel { Id = Guid.NewGuid(), ApplicationType = PredictionModelApplicationType.AffinityScreen, ApplicationVersion = 2 };

            ClassificationNamesFactory.AddDefaultClassificationNames(model);
            // The second call must add nothing; the count stays at the 14 default categories of
            // version 2 affinity screen models.
            ClassificationNamesFactory.AddDefaultClassificationNames(model);

            Assert.Equal(14, model.ClassificationNames.Count);
            var first = model.ClassificationNames.Single(n => n.ClassificationIndex == 0);
            Assert.Equal(PredictionModelClassificationTypeDal.AffinityScreenAffinityRangePosition, first.ClassificationType);
            Assert.Equal(model.Id, first.PredictionModelId);
        }

        [Fact]
        public void AddDefaultClassificationNames_UnknownVersion_ThrowsAndAddsNothing()
        {
            // BindingLevelScreen has no default set for version 2; the call throws before any name
            // is added.
            var model = new PredictionModel { ApplicationType = PredictionModelApplicationType.BindingLevelScreen, ApplicationVersion = 2 };

            Assert.Throws<ArgumentException>(() => ClassificationNamesFactory.AddDefaultClassificationNames(model));
            Assert.Empty(model.ClassificationNames);
        }

        [Theory]
        [InlineData("SolratoT200", InstrumentType.SolratoT200, true)]
        [InlineData("solratos200", InstrumentType.SolratoS200, false)]
        [InlineData("Unheard of", InstrumentType.NotSupported, false)]
        public void FromInstrumentTypeString_MapsReportedTypeAndFamily(string reported, InstrumentType expected, bool series1)
        {
            var instrumentType = InstrumentTypeExtensions.FromInstrumentTypeString(reported);

            Assert.Equal(expected, instrumentType);
            Assert.Equal(series1, instrumentType.IsSeries1InstrumentType());
        }

        [Theory]
        [InlineData("Sample", "_01", 7, "Samp_01")]
        [InlineData("Run", " (2)", 100, "Run (2)")]
        [InlineData("", "Copy", 3, "Cop")]
        public void AppendStringsAndTruncateFirstPart_KeepsSecondPartWhole(string partA, string partB, int maxLength, string expected)
        {
            Assert.Equal(expected, DatabaseDefinitions.AppendStringsAndTruncateFirstPartIfNecessary(partA, partB, maxLength));
        }
    }
}
