/*
 * Drives the application-management models with in-memory curve data and small test
 * implementations of their services. RunChartTests.LiveCurve is the shared fixture: it registers a
 * named curve with an OnlineDataBuilder, appends four points with optional dip flags, and returns
 * the CurveModel held by the same CurveModelProvider. The run chart and response readout tests
 * build on that model, and the response tests inject a save service whose result and deletions
 * they control. The injection-marker tests check naming and ordering functions, and the filter
 * test works on its own view models.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.ApplicationManagement.Models.Responses;
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.ApplicationManagement
{
    public class RunChartTests
    {
        /// <summary>
        /// The builder and the provider must share one CurveModelProvider, because the model is
        /// looked up by curve after the builder has fed it; dipValues may be null for a curve
        /// without dip flags.
        /// </summary>
        internal static CurveModel LiveCurve(CurveModelProvider provider, OnlineDataBuilder builder, int[] dipValues)
        {
            var curve = new Curve { CurveName = "Fc=2-1" };
            builder.CreateCurve(curve);
            // Four x values, 0 to 3, with y values 5 to 8 give a curve whose start y is 5 and
            // whose maximum y is 8; the later tests rely on these figures.
            builder.AppendCurveData(curve, new float[] { 0, 1, 2, 3 }, new double[] { 5, 6, 7, 8 }, dipValues);
            return provider.GetOrCreateModel(curve);
        }

        [Fact]
        public void LiveCurveData_ReachesTheCurveModelWithDipWarningBreaks()
        {
            var provider = new CurveModelProvider();
            var model = LiveCurve(provider, new OnlineDataBuilder(provider), new[] { 0, 1, 1, 0 });

            Assert.Equal(new double[] { 0, 1, 2, 3 }, model.CurveValues.XValues);
            Assert.Equal(5, model.YAtStart);
            Assert.Equal(8, model.Bounds.MaxY);
            // With dip flags 0,1,1,0 the warning series covers x 1 to 3. The flagged points at x 1
            // and 2 are followed by a point whose y is NaN, which is the break named in the test.
            Assert.Equal(new double[] { 1, 2, 3 }, model.DipWarningCurveValues.XValues);
            Assert.True(double.IsNaN(model.DipWarningCurveValues.YValues[2]));
        }

        [Fact]
        public void RunChartScale_GrowsOnlyWhenNewDataArrived()
        {
            var provider = new CurveModelProvider();
            var chart = new RunChartModel();
            chart.UpdateCurves(new[] { LiveCurve(provider, new OnlineDataBuilder(provider), null) });
            chart.PrepareForNewCycleDuringRun();

            var first = chart.AdjustScaleAfterUpdateDuringRun(new MinMaxRange(-10, 120), new MinMaxRange(0, 100), new NoOffset());
            // Feeding the first call's scale back in, with no new data since then, must leave the
            // scale unchanged, so IsUpdated turns false.
            var second = chart.AdjustScaleAfterUpdateDuringRun(first.CurrentScale.ToXRange(), first.CurrentScale.ToYRange(), new NoOffset());

            Assert.True(first.IsUpdated);
            // The resulting scale must cover at least the curve's x of 3 and its y values 5 to 8,
            // whatever ranges were requested.
            Assert.True(first.CurrentScale.MaxX >= 3 && first.CurrentScale.MinY <= 5 && first.CurrentScale.MaxY >= 8);
            Assert.False(second.IsUpdated);
        }

        /// <summary>
        /// An alignment that shifts no curve, so the scale follows the raw y values.
        /// </summary>
        private sealed class NoOffset : ICurveAlignment
        {
            public double YOffset(CurveValuesModel data) => 0;
            public double YOffset(IAutoScaleSource curve) => 0;
        }
    }

    public class ResponseReadoutTests
    {
        /// <summary>
        /// A save service whose TrySave result is set by the test and whose MarkForDelete calls are
        /// recorded; Save does nothing.
        /// </summary>
        private sealed class RecordingSaveService : ISaveService
        {
            public SaveResult Result { get; set; } = SaveResult.Success;
            public List<object> Deleted { get; } = new List<object>();
            public bool SavingSupported => true;
            public void MarkForDelete(object entity) => Deleted.Add(entity);
            public void Save() { }
            public SaveResult TrySave() => Result;
            public void Dispose() { }
        }

        /// <summary>
        /// Builds a response model over one live curve, selects that curve and sets the reading
        /// point at the given alignment and response x values.
        /// </summary>
        private static ResponseModel SelectedAt(ISaveService saveService, double alignment, double response)
        {
            var provider = new CurveModelProvider();
            var curve = RunChartTests.LiveCurve(provider, new OnlineDataBuilder(provider), null);
            var model = new ResponseModel(new[] { curve }, saveService);
            model.SetSelection(new[] { curve });
            model.SetActiveReadingPoint(new ResponseReadingTime(alignment, response));
            return model;
        }

        [Fact]
        public void SavedReadout_IsStoredOnTheCurveAndCanBeRemoved()
        {
            var saveService = new RecordingSaveService();
            var model = SelectedAt(saveService, 1, 3);

            // With the alignment at x 1 (y 6) and the response at x 3 (y 8), the relative response
            // is 8 - 6 = 2.
            Assert.Equal(2, model.CurrentReadings.Single().RelativeResponse);
            Assert.Equal(SaveResult.Success, model.SaveCurrentReadings("first"));
            var saved = model.AllSavedReadings.Single().LastReading;
            Assert.Equal("first", saved.Name);
            Assert.Equal(2, saved.RelativeResponse);
            // The saved reading carries no response time, so NaN is expected there.
            Assert.True(double.IsNaN(saved.ResponseTime));

            // Removing all saved groups marks exactly one entity for deletion and empties the
            // saved list.
            Assert.Equal(SaveResult.Success, model.RemoveReadingGroups(model.AllSavedReadings));
            Assert.Single(saveService.Deleted);
            Assert.Empty(model.AllSavedReadings);
        }

        [Fact]
        public void FailedSave_LeavesNoSavedReadout()
        {
            var model = SelectedAt(new RecordingSaveService { Result = SaveResult.DatabaseError }, 1, 3);

            // The error result from TrySave is passed back unchanged, and no reading is added to
            // the saved list.
            Assert.Equal(SaveResult.DatabaseError, model.SaveCurrentReadings("first"));
            Assert.Empty(model.AllSavedReadings);
        }
    }

    public class InjectionMarkerTests
    {
        [Theory]
        [InlineData(InjectionType.Analyte, 2, false, "Analyte (B)")]
        [InlineData(InjectionType.Dual, 1, false, "Dual (A)")]
        [InlineData(InjectionType.Analyte, 2, true, "Analyte")]
        [InlineData(InjectionType.Capture, 3, false, "Capture 3")]
        [InlineData(InjectionType.Regeneration, 3, false, "Regeneration")]
        public void InjectionMarkerName_LabelsSamplePulsesAndCaptureCount(InjectionType type, int pulse, bool forDissociation, string expected)
        {
            // Sample pulses are labelled by pulse number (1 gives A, 2 gives B) unless the name is
            // for dissociation. Capture shows its count, and regeneration takes no suffix.
            Assert.Equal(expected, InjectionMarkerBuilder.CreateInjectName(type, pulse, forDissociation));
        }

        [Fact]
        public void SensorgramCurvesSortBeforeOtherCurveTypes()
        {
            // Sensorgram types sort first, plain before reference-subtracted before other;
            // temperature comes last.
            var ordered = new[] { CurveType.Temperature, CurveType.SensorgramOther, CurveType.Sensorgram, CurveType.SensorgramReferenceSubtracted }
                .OrderBy(CurveModelComparer.CurveTypeOrder).ToArray();

            Assert.Equal(new[] { CurveType.Sensorgram, CurveType.SensorgramReferenceSubtracted, CurveType.SensorgramOther, CurveType.Temperature }, ordered);
        }
    }

    public class CurveFilterSectionTests
    {
        [Fact]
        public void IncludeToggle_OnAPartlyIncludedSection_IncludesEveryItem()
        {
            var section = new CurveFilterSectionViewModel("Channel", new CurveFilterSectionModel("Channel Filter"));
            section.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
            section.AddFilterSectionItem(new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel("1", true)));
            section.AddFilterSectionItem(new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel("2", false)));

            // One item starts included and one does not; the include command then includes every
            // item rather than toggling each item.
            section.IncludeCommand.Execute(null);

            Assert.All(section.FilterSectionItems, item => Assert.True(item.IsIncluded));
        }
    }
}
