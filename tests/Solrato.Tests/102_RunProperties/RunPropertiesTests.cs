/*
 * Tests run property editing and the chip spot template mappers. One fake object plays the data
 * provider, curve source and both callbacks. It hands out one edit entity per flow cell and
 * channel and counts edit notifications. Models are built over a single run whose chip has flow
 * cells 1 and 2, each with one spot on channel 1. Edits change the model's change flags and notify
 * the callback at once, but reach the entity only when Apply runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template;
using Xunit;

namespace Solrato.Tests.RunProperties
{
    public class RunPropertiesEditingTests
    {
        /// <summary>
        /// Implements four interfaces so one instance can serve the model, the chip edits provider,
        /// its updater and the edit callback; its Entities map lets tests inspect what Apply
        /// writes.
        /// </summary>
        private sealed class Fakes : IEvaluationPropertiesDataProvider, IRunCurvesProvider, IChipEditsCallback, IEvaluationPropertiesModelCallback
        {
            public readonly Dictionary<Tuple<FlowCellType, int>, EvaluationPropertiesChipSpotEntity> Entities =
                new Dictionary<Tuple<FlowCellType, int>, EvaluationPropertiesChipSpotEntity>();
            public int Edits;
            public EvaluationMetadata EvaluationMetadata => null;
            public PublishedVersionModel PublishedVersionModel => null;
            public IEnumerable<RunMetadataModel> RunMetadataModels { get; set; }
            public IEnumerable<EditableCurveDataModel> CurvesFromRuns() => Enumerable.Empty<EditableCurveDataModel>();
            public IEnumerable<EditableCurveDataModel> IncludedRunCurves() => Enumerable.Empty<EditableCurveDataModel>();
            /// <summary>
            /// Creates an entity on the first request for a flow cell and channel, starting as an
            /// included Act curve, and returns that same entity on every later request. The flow
            /// cell itself is not set on it.
            /// </summary>
            public ChipSpotEditEntityResult FindOrCreateChipSpotEditEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve)
            {
                var key = Tuple.Create(flowCell, channel);
                if (!Entities.TryGetValue(key, out var e))
                    Entities[key] = e = new EvaluationPropertiesChipSpotEntity { RunId = runId, Channel = channel, Included = true, CurveType = SensorgramTypeDal.Act };
                return new ChipSpotEditEntityResult(e, true);
            }
            public void UpdateAfterChipDataChange() { }
            /// <summary>
            /// Counts notifications, so a test can prove that assigning an unchanged value raises
            /// none.
            /// </summary>
            public void EvaluationPropertiesEditPerformed() => Edits++;
        }

        private static (EvaluationPropertiesModel, Fakes) CreateModel()
        {
            // Ligand weights 100 and 200 on flow cells 1 and 2; the ligand test changes the second
            // one.
            var spots = new List<ChipSpotFlowCellDataModel>
            {
                new ChipSpotFlowCellDataModel(1, new[] { new ChipSpotDataModel(1, 1, "L1", "imm", 100, null) }),
                new ChipSpotFlowCellDataModel(2, new[] { new ChipSpotDataModel(2, 1, "L2", "imm", 200, null) }),
            };
            var chip = new ChipDataModel(Guid.NewGuid(), "chip", "CM5", "lot", DateTimeOffset.Now, DateTimeOffset.Now, null, false, spots);
            var run = new RunMetadataModel(Guid.NewGuid(), 1, null, "", "run", "", DateTimeOffset.Now, "u", InstrumentType.Solrato8K, 1,
                DateTimeOffset.Now, "u", "u", "m", false, false, 1, null, chip, 10f, "HBS", "");
            var fakes = new Fakes { RunMetadataModels = new[] { run } };
            // The fakes instance fills every role: data provider, chip edit source and callback.
            var model = new EvaluationPropertiesModel(fakes, new ChipEditsProvider(fakes, new ChipEditsUpdater(fakes, null)), false, fakes);
            return (model, fakes);
        }

        [Fact]
        public void EditingCurveTypeMarksOnlyCurveChangeAndApplyWritesEntity()
        {
            var (model, fakes) = CreateModel();
            var runDetails = model.RunDetailModels().Single();
            Assert.Equal(new[] { FlowCellType.One, FlowCellType.Two }, runDetails.FlowCellTypes);

            var spot = runDetails.ChipSpotModel(FlowCellType.One, 1);
            // Asking twice for the same flow cell and channel returns the same spot model, so
            // edits made through one reference show up in the other.
            Assert.Same(spot, runDetails.ChipSpotModel(FlowCellType.One, 1));
            // Active comes from the Act curve type the fake entity starts with.
            Assert.Equal(CurveTypeOption.Active, spot.CurveType);

            spot.CurveType = CurveTypeOption.Active; // same value: no edit
            Assert.False(model.IsAnythingChanged);
            // A real change sets only the curve-type flag. The callback count is 1, not 2, because
            // the earlier same-value set did not notify.
            spot.CurveType = CurveTypeOption.Reference;
            Assert.True(model.IsCurveTypeOrChannelIncludeChanged);
            Assert.False(model.IsLigandOrLigandWeightChanged);
            Assert.Equal(1, fakes.Edits);

            var entity = fakes.Entities[Tuple.Create(FlowCellType.One, 1)];
            // The entity still holds Act until Apply, which writes the pending Reference as Ref.
            Assert.Equal(SensorgramTypeDal.Act, entity.CurveType);
            runDetails.Apply();
            Assert.Equal(SensorgramTypeDal.Ref, entity.CurveType);
        }

        [Fact]
        public void EditingLigandMarksOnlyLigandChange()
        {
            var (model, _) = CreateModel();
            var spot = model.RunDetailModels().Single().ChipSpotModel(FlowCellType.Two, 1);
            // Was 200; a weight change sets only the ligand flag.
            spot.LigandWeight = 150;
            Assert.True(model.IsLigandOrLigandWeightChanged);
            Assert.False(model.IsCurveTypeOrChannelIncludeChanged);
        }

        /// <summary>
        /// A GxP feature that reports itself locked and lockable; its error callback does nothing.
        /// </summary>
        private sealed class Locked : IGxPFeature, IHasErrorCallback
        {
            public GxPLockState LockState => GxPLockState.Locked;
            public bool IsLockable => true;
            public bool IsLocked => true;
            public void HasErrorChanged() { }
        }

        [Fact]
        public void CurveTypeIsNotEditableWhileTheEvaluationIsLocked()
        {
            var (model, _) = CreateModel();
            // Flow cell 1 has one channel, and with the evaluation locked its curve type selector
            // is disabled.
            var channel = new FlowCellViewModel(model.RunDetailModels().Single(), FlowCellType.One, false, new Locked(), new Locked()).Channels.Single();
            Assert.False(channel.CurveTypeIsEnabled);
        }

        [Fact]
        public void OpenInControlIsDisabledWithoutASecurityHandler()
        {
            var (_, fakes) = CreateModel();
            // Built with null as the last constructor argument, and the command reports that it
            // cannot execute.
            var overview = new EvaluationPropertiesRunOverviewViewModel(fakes.RunMetadataModels.Single(), 1, false, null);
            Assert.False(overview.OpenMethodInControlCommand.CanExecute());
        }

        [Theory]
        [InlineData(FlowCellType.One, true)]
        [InlineData(FlowCellType.Four, true)]
        [InlineData(FlowCellType.TwoSubtractedWithOne, false)]
        public void CurveTypeSelectionOnlyForSingleFlowCells(FlowCellType flowCell, bool expected)
        {
            // Single flow cells allow a curve type choice, while the subtracted pair does not.
            Assert.Equal(expected, EvaluationPropertiesRunDetailsChipModel.IsCurveTypeSelectionAvailable(flowCell));
        }
    }

    public class RunPropertiesTemplateTests
    {
        [Fact]
        public void TemplateMapperRoundTripsSpotByName()
        {
            var runId = Guid.NewGuid();
            var entity = new EvaluationPropertiesChipSpotEntity { RunId = runId, Channel = 3, FlowCell = FlowCellTypeDal.Two, CurveType = SensorgramTypeDal.Ref, Included = false };

            // MapToModel turns the run id into a string group id and maps the DAL enums to model
            // enums.
            var model = ChipSpotTemplateMapper.MapToModel(entity);
            Assert.Equal(runId.ToString(), model.GroupId);
            Assert.Equal(FlowCellType.Two, model.FlowCell);
            Assert.Equal(SensorgramType.Ref, model.CurveType);

            var back = ChipSpotTemplateMapper.MapToEntity(model);
            Assert.Equal(FlowCellTypeDal.Two, back.FlowCell);
            Assert.Equal(SensorgramTypeDal.Ref, back.CurveType);
            // Included was false on the source entity but comes back true, so the round trip does
            // not carry it.
            Assert.True(back.Included);
            Assert.Equal(runId, back.RunId);
        }

        [Fact]
        public void PrepareMethodKeepsOnlyGroupSpotsAndClearsGroupIds()
        {
            var spots = new List<ChipSpotTemplateModel>
            {
                new ChipSpotTemplateModel { GroupId = "a", Channel = 1 },
                new ChipSpotTemplateModel { GroupId = "A", Channel = 2 },
                new ChipSpotTemplateModel { GroupId = "b", Channel = 3 },
            };
            // Keeps only spots whose group id is exactly "a"; "A" is dropped, so the match is
            // case-sensitive. Then it clears the group id of the kept spot.
            EvaluationPropertiesMethodCreatorMapper.PrepareMethod(spots, "a");
            Assert.Equal(1, spots.Single().Channel);
            Assert.Null(spots[0].GroupId);
        }

        [Fact]
        public void PreviewShowsCurveTypePerFlowCellAndChannel()
        {
            var group = new ChipSpotGroupTemplateModel
            {
                GroupId = "g",
                ChipSpots = new List<ChipSpotTemplateModel>
                {
                    new ChipSpotTemplateModel { Channel = 2, FlowCell = FlowCellType.One, CurveType = SensorgramType.Ref },
                    new ChipSpotTemplateModel { Channel = 1, FlowCell = FlowCellType.Two, CurveType = SensorgramType.Act },
                }
            };
            // Expects a header row and then one row per flow cell, in the order 1 then 2. Channel
            // 1 fills Column2 and channel 2 fills Column3, so flow cell 1, with only channel 2,
            // leaves Column2 empty.
            var rows = new ChipSpotGroupPreviewViewModel(group).Rows.ToList();
            Assert.Equal(3, rows.Count);
            Assert.Equal("Channel 1", rows[0].Column2);
            Assert.Equal(new[] { "Flow cell 1", "", "Reference" }, new[] { rows[1].Column1, rows[1].Column2, rows[1].Column3 });
            Assert.Equal("Active", rows[2].Column2);
        }
    }
}
