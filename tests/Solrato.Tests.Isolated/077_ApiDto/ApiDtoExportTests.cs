/*
 * Drives the evaluation export service's API-access export without a database. A single object
 * implements every provider and callback interface that the properties model, the chip edits chain
 * and the export service ask for, so all of them read one shared state. The first test builds the
 * run and chip metadata and checks the exported run infos. The second test fills an evaluation
 * data manager's open evaluation through reflection and runs its private metadata update. Both
 * tests then export and check the status and signatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.Services;
using Xunit;

namespace Solrato.Tests.ApiDto
{
    public class ApiDtoExportTests
    {
        /// <summary>
        /// Every interface answers from the same instance. Setting `RunMetadataModels` or
        /// `EvaluationMetadata` once is therefore what the model, the chip edits provider, the
        /// updater and the export service all see. The curve sources and the audit trail are always
        /// empty.
        /// </summary>
        private sealed class Fakes : IEvaluationPropertiesDataProvider, IRunCurvesProvider, IChipEditsCallback, IEvaluationPropertiesModelCallback, IEvaluationSortedCurveProvider,
            IAuditTrailProvider
        {
            public IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail => Enumerable.Empty<AuditTrailEvaluationVersionModel>();
            public EvaluationMetadata EvaluationMetadata { get; set; }
            public PublishedVersionModel PublishedVersionModel { get; set; }
            public IEnumerable<RunMetadataModel> RunMetadataModels { get; set; } = Enumerable.Empty<RunMetadataModel>();
            public IEnumerable<ICurveDataModel> SortedCurves => Enumerable.Empty<ICurveDataModel>();
            public IEnumerable<EditableCurveDataModel> CurvesFromRuns() => Enumerable.Empty<EditableCurveDataModel>();
            public IEnumerable<EditableCurveDataModel> IncludedRunCurves() => Enumerable.Empty<EditableCurveDataModel>();
            /// <summary>
            /// Each call builds a new included chip spot entity with curve type Act for the given
            /// run and channel, and returns it with the flag set to true.
            /// </summary>
            public ChipSpotEditEntityResult FindOrCreateChipSpotEditEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve) =>
                new ChipSpotEditEntityResult(new EvaluationPropertiesChipSpotEntity { RunId = runId, Channel = channel, Included = true, CurveType = SensorgramTypeDal.Act }, true);
            public void UpdateAfterChipDataChange() { }
            public void EvaluationPropertiesEditPerformed() { }
        }

        /// <summary>
        /// The run properties reach the API DTO: run id and name from the run, one entry per chip
        /// flow cell, and a channel with no run curve (disabled) is exported as not used in run.
        /// </summary>
        [Fact]
        public void GetEvaluationForApiAccess_ExportsRunIdAndDisabledChannelsAsNotUsed()
        {
            // Two flow cells, numbered 1 and 2, each with one spot on channel 1. The test expects
            // one exported chip flow cell per entry.
            var spots = new List<ChipSpotFlowCellDataModel>
            {
                new ChipSpotFlowCellDataModel(1, new[] { new ChipSpotDataModel(1, 1, "L1", "imm", 100, null) }),
                new ChipSpotFlowCellDataModel(2, new[] { new ChipSpotDataModel(2, 1, "L2", "imm", 200, null) }),
            };
            var chip = new ChipDataModel(Guid.NewGuid(), "chip", "CM5", "lot", DateTimeOffset.Now, DateTimeOffset.Now, null, false, spots);
            var runId = Guid.NewGuid();
            // The run carries the chip above, and "run" is the name the test expects in the
            // exported run info.
            var run = new RunMetadataModel(runId, 1, null, "", "run", "", DateTimeOffset.Now, "u", InstrumentType.Solrato8K, 1,
                DateTimeOffset.Now, "u", "u", "m", false, false, 1, null, chip, 10f, "HBS", null);
            var fakes = new Fakes { RunMetadataModels = new[] { run } };
            // The same instance is passed as the data provider, the callback, the chip edits
            // callback and the curve provider. The model's view of runs and curves all comes from
            // `fakes`.
            var model = new EvaluationPropertiesModel(fakes, new ChipEditsProvider(fakes, new ChipEditsUpdater(fakes, null)), false, fakes);
            var properties = new EvaluationPropertiesViewModel(model, null, false, null, null, null);

            // The service is disposable, so `using` releases it once the assertions have run. The
            // connection string is only parsed here.
            using (var service = new EvaluationExportService(new List<EvaluationItemViewModel>(), new ConnectionStringParser("Data Source=localhost;Initial Catalog=db"),
                       properties, fakes, null))
            {
                // The tuple's second item is the exported root. Its evaluation properties hold the
                // run infos.
                var (result, root) = service.GetEvaluationForApiAccess("E", false, false, false, false, null, false, true, new ProgressService());

                var runInfo = root.EvaluationData.EvaluationProperties.RunInfos.Single();
                Assert.Equal(runId, runInfo.RunId);
                Assert.Equal("run", runInfo.Name);
                // Each chip flow cell is expected to hold exactly one channel. `Single` throws if
                // a cell has none or several, which fails the test.
                var types = runInfo.ChipFlowCells.Select(f => f.FlowCellChannels.Single().SensorgramType.Value).ToList();
                // `CurvesFromRuns` and `IncludedRunCurves` return nothing, so neither channel has
                // a run curve. Both are expected to be exported as not used in run, written as the
                // enum's name.
                Assert.Equal(new[] { FlowCellSensorgramType.NotUsedInRun.ToString(), FlowCellSensorgramType.NotUsedInRun.ToString() }, types);
            }
        }

        /// <summary>
        /// Records the browse item it was asked about and answers with pending signature plus one
        /// approved review signature. The test can then check both the exported values and the
        /// identity the data manager passed in.
        /// </summary>
        private sealed class SignatureData : IArtifactSignatureDataProvider
        {
            public EvaluationBrowseData Asked { get; private set; }

            public ArtifactStatus ArtifactStatus(IBrowseDataItem browseDataItem)
            {
                // The cast throws `InvalidCastException` if the provider is handed anything other
                // than `EvaluationBrowseData`, which fails the test.
                Asked = (EvaluationBrowseData)browseDataItem;
                return Platform20.Common.AssayManagement.Interfaces.ArtifactStatus.PendingSignature;
            }

            public IEnumerable<AppliedSignature> AppliedSignatures(IBrowseDataItem browseDataItem) =>
                new[] { new AppliedSignature { Purpose = "Review", Decision = "Approved", SignedByUserFullName = "Alice" } };

            public void Dispose() { }
        }

        /// <summary>
        /// The data manager fills the evaluation's metadata with its status and applied signatures (opening an
        /// evaluation needs SQL Server, so the open version and its data are set as the open does), and the export of
        /// a regulated evaluation lists them.
        /// </summary>
        [Fact]
        public void GetEvaluationForApiAccess_ListsStatusAndAppliedSignaturesOfTheOpenVersion()
        {
            var signatureData = new SignatureData();
            // Only the progress service, an empty string, false and the signature provider are
            // supplied. Every other dependency is null, so the test must not reach code that uses
            // them.
            var manager = new EvaluationDataManager(null, null, null, null, null, new ProgressService(), null, null, null, "", false,
                new EvaluationArtifactSignatureProvider(signatureData));
            var evaluation = new Platform20.DAL.Entity.Models.Evaluation { EvaluationId = Guid.NewGuid(), Name = "E", IsGxpMode = true };
            evaluation.EvaluationDataVersions.Add(new Platform20.DAL.Entity.Models.EvaluationDataVersion { VersionNumber = 3 });
            // The open version comes from an evaluation in GxP mode with one data version numbered
            // 3. These are the id, version and GxP values the final assertion expects the provider
            // to receive.
            SetOpen(manager, "Evaluation", new EvaluationVersionModel(evaluation));
            // The evaluation data is given the manager itself, and it is set after the evaluation.
            // `UpdateEvaluationMetadata` then finds both in place.
            SetOpen(manager, "EvaluationData", new EvaluationData(null, null, null, null, manager));
            // The private metadata update is invoked by reflection. It is the step that fills
            // `EvaluationData.EvaluationMetadata` with the status and applied signatures from the
            // signature provider.
            typeof(EvaluationDataManager).GetMethod("UpdateEvaluationMetadata", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);

            // Handing the manager's metadata object to `fakes` is what carries the status and
            // signatures into the export.
            var fakes = new Fakes { EvaluationMetadata = manager.EvaluationData.EvaluationMetadata, PublishedVersionModel = PublishedVersionModel.CreateNotAvailable() };
            var model = new EvaluationPropertiesModel(fakes, new ChipEditsProvider(fakes, new ChipEditsUpdater(fakes, null)), false, fakes);
            using (var service = new EvaluationExportService(new List<EvaluationItemViewModel>(), new ConnectionStringParser("Data Source=localhost;Initial Catalog=db"),
                       new EvaluationPropertiesViewModel(model, null, false, null, null, null), fakes, null))
            {
                // The second argument is true here, unlike the first test, and `fakes` is passed
                // as the audit trail provider. The test expects the regulated properties to be
                // present.
                var properties = service.GetEvaluationForApiAccess("E", true, false, false, false, fakes, false, true, new ProgressService()).Item2.EvaluationData.EvaluationProperties;

                Assert.Equal("Pending signature", properties.EvaluationInfo.Status);
                Assert.Equal("Alice", properties.RegulatedEvaluationProperties.EvaluationAppliedSignatures.Single().SignedByUserFullName);
                var asked = signatureData.Asked;
                // The provider is expected to have been asked about the open evaluation's id and
                // version 3, as a non-draft GxP evaluation.
                Assert.Equal((evaluation.EvaluationId, (int?)3, false, true), (asked.EvaluationId, asked.EvaluationVersion, asked.IsDraftVersion, asked.IsGxPEvaluation));
            }
        }

        /// <summary>
        /// Looks the property up among public and non-public instance members, so properties with
        /// non-public setters can be written. A misspelled name makes `GetProperty` return null,
        /// and the call then throws `NullReferenceException`.
        /// </summary>
        private static void SetOpen(EvaluationDataManager manager, string property, object value) =>
            typeof(EvaluationDataManager).GetProperty(property, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(manager, value);
    }
}
