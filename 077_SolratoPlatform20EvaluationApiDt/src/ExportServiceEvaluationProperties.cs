/*
 * Builds the evaluation-properties DTO from the run-properties editor view models and stores it on
 * the given EvaluationData. ExportEvaluation is the entry point: it casts the properties view
 * model's ShownItem to the details view model and builds the EvaluationInfo from it. Run infos are
 * built in two passes, first one RunInfo per run listed in the details, then each run item
 * enriches its RunInfo, matched by name, with header data, a mapped method summary, chip info and
 * flow cells. Regulated evaluations also get procedure info and applied signatures, and every date
 * becomes an ISO 8601 string with UTC offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.MethodSummary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    static class ExportServiceEvaluationProperties
    {
        /// <summary>
        /// IsSuccess is false, and nothing is written, when either evaluationData or
        /// propertiesViewModel is null; otherwise EvaluationProperties is replaced and IsSuccess is
        /// true. connectionStringParser is not checked here, so a null value throws once
        /// CreateEvaluationInfo reads its ServerName.
        /// </summary>
        internal static EvaluationExportResult ExportEvaluation(ConnectionStringParser connectionStringParser, EvaluationPropertiesViewModel propertiesViewModel, EvaluationData evaluationData, bool hasGxPDraftVersion)
        {
            var evaluationExportResult = new EvaluationExportResult();

            if (evaluationData != null && propertiesViewModel != null)
            {
                var evaluationProperties = CreateEvaluationProperties(connectionStringParser, propertiesViewModel, evaluationData.IsRegulated, hasGxPDraftVersion);

                evaluationData.EvaluationProperties = evaluationProperties;

                evaluationExportResult.IsSuccess = true;
            }
            else
            {
                evaluationExportResult.IsSuccess = false;
            }

            return evaluationExportResult;
        }


        static EvaluationProperties CreateEvaluationProperties(ConnectionStringParser connectionStringParser, EvaluationPropertiesViewModel propertiesViewModel, bool isRegulatedEvaluation, bool hasGxPDraftVersion)
        {
            var evaluationProperties = new EvaluationProperties();

            var evaluationDetailsViewModel = GetEvaluationPropertiesDetailsViewModel(propertiesViewModel);

            var evaluationInfo = CreateEvaluationInfo(evaluationDetailsViewModel, connectionStringParser);
            evaluationProperties.EvaluationInfo = evaluationInfo;

            var runInfos = CreateRunInfos(propertiesViewModel);
            evaluationProperties.RunInfos = runInfos;


            // For non-regulated evaluations RegulatedEvaluationProperties is never assigned, and
            // hasGxPDraftVersion has no effect.
            if (isRegulatedEvaluation)
            {
                var regulatedEvaluationProperties = new RegulatedEvaluationProperties
                {
                    HasRegulatedDraftVersion = hasGxPDraftVersion,
                    RegulatedProcedureInfo = CreateRegulatedProcedureInfo(evaluationDetailsViewModel),
                    EvaluationAppliedSignatures = GetAppliedSignatures(evaluationDetailsViewModel)
                };

                evaluationProperties.RegulatedEvaluationProperties = regulatedEvaluationProperties;
            }

            return evaluationProperties;
        }

        static EvaluationPropertiesDetailsViewModel GetEvaluationPropertiesDetailsViewModel(EvaluationPropertiesViewModel propertiesViewModel)
        {
            // A hard cast, so a ShownItem of another type throws InvalidCastException. Both
            // CreateEvaluationProperties and CreateRunInfos call this, so they read whatever
            // ShownItem holds at the time of each call.
            return (EvaluationPropertiesDetailsViewModel)propertiesViewModel.ShownItem;
        }

        static EvaluationInfo CreateEvaluationInfo(EvaluationPropertiesDetailsViewModel detailsViewModel, ConnectionStringParser connectionStringParser)
        {
            return new EvaluationInfo
            {
                Name = detailsViewModel.EvaluationName,
                Version = detailsViewModel.EvaluationVersion,
                Status = detailsViewModel.EvaluationStatus,
                DatabaseServerName = connectionStringParser.ServerName,
                DatabaseId = connectionStringParser.DatabaseId,
                Path = detailsViewModel.EvaluationFolderPath,
                IdentityName = detailsViewModel.IdentityName,
                ModifiedBy = detailsViewModel.ModifiedBy,
                DateModified = DateToStringConverter.ToIso8601WithUtcOffset(detailsViewModel.EvaluationModifiedDate),
                SoftwareVersion = detailsViewModel.SoftwareVersion,
                SoftwareName = detailsViewModel.SoftwareName
            };
        }

        static RegulatedProcedureInfo CreateRegulatedProcedureInfo(EvaluationPropertiesDetailsViewModel detailsViewModel)
        {
            return new RegulatedProcedureInfo
            {
                Name = detailsViewModel.PublishedProcedureName,
                RevisionNumber = detailsViewModel.PublishedProcedureVersionAsNumber,
                Path = detailsViewModel.PublishedProcedurePath,
                CreatedByFullName = detailsViewModel.PublishedProcedureCreatedByFullName,
                CreatedByIdentityName = detailsViewModel.PublishedProcedureCreatedByIdentityName,
                EffectiveDate = DateToStringConverter.ToIso8601WithUtcOffset(
                    detailsViewModel.PublishedProcedureEffectiveDateTimeOffset)
            };
        }

        /// <summary>
        /// Internal so the run list can be built on its own. The first pass fixes the count and
        /// order of RunInfo entries from the details' Runs; the second pass only updates those
        /// entries and never adds any.
        /// </summary>
        internal static List<RunInfo> CreateRunInfos(EvaluationPropertiesViewModel evaluationPropertiesViewModel)
        {
            var detailsViewModel = GetEvaluationPropertiesDetailsViewModel(evaluationPropertiesViewModel);
            var runInfos = CreateEvaluationRunInfo(detailsViewModel);

            PopulateDetailsInRunInfos(evaluationPropertiesViewModel.RunItems, runInfos);

            return runInfos;
        }

        static List<RunInfo> CreateEvaluationRunInfo(EvaluationPropertiesDetailsViewModel detailsViewModel)
        {
            var runInfos = new List<RunInfo>();

            // A RunInfo is added to the list before its fields are set; this works because the
            // list holds the same reference that is filled in afterwards.
            foreach (var run in detailsViewModel.Runs)
            {
                var runInfo = new RunInfo();
                runInfos.Add(runInfo);

                runInfo.Name = run.RunName;
                runInfo.RunId = run.RunId;
                runInfo.RunNumber = run.RunNumber;
                runInfo.Path = run.RunFolderPath;
                runInfo.CreatedBy = run.CreatedBy;
                runInfo.CreatedOn = DateToStringConverter.ToIso8601WithUtcOffset(run.RunCreatedDate);
                runInfo.IdentityName = run.IdentityName;
            }

            return runInfos;
        }

        static void PopulateDetailsInRunInfos(IEnumerable<EvaluationRunViewModel> runViewModels, List<RunInfo> runInfos)
        {
            foreach (var runViewModel in runViewModels)
            {
                // Single throws when no RunInfo or more than one has this name, so run names in
                // the details must be unique and every run item must match one of them. The
                // comparison is an ordinal, case-sensitive string Equals. Runs that have no run
                // item keep only their first-pass values.
                var runInfo = runInfos.Single(i => i.Name.Equals(runViewModel.RunDetailsViewModel.HeaderViewModel.RunInfoName));

                PopulateDetailsInRunInfo(runViewModel.RunDetailsViewModel.HeaderViewModel, runInfo);
                PopulateChipDataInRunInfo(runViewModel.RunDetailsViewModel.ChipViewModel, runInfo);
            }
        }
        static void PopulateDetailsInRunInfo(EvaluationPropertiesRunDetailsHeaderViewModel headerViewModel, RunInfo runInfo)
        {
            // Name is set to the same value it was matched by. Path, CreatedBy and CreatedOn
            // overwrite the values from the first pass with the header's values.
            runInfo.Name = headerViewModel.RunInfoName;
            runInfo.Path = headerViewModel.RunInfoFolderPath;



            // The run method XML is turned into a method-builder summary, then mapped to the DTO
            // type; a null summary gives a RunMethodSummary whose AssayStepSummaries is null.
            var methodBuilderMethodSummary = Platform20.Common.MethodBuilderModel.MethodSummary.RunMethodSummaryGenerator.Build(headerViewModel.RunMethodAsXml);
            var methodSummary = MapRunMethodSummaryToDto(methodBuilderMethodSummary);


            runInfo.RunMethodInfo = new RunMethodInfo
            {
                Name = headerViewModel.ShowMethodInfo ? headerViewModel.RunInfoMethodName : null,
                Summary = methodSummary
            };

            runInfo.RegulatedProcedureName = headerViewModel.RunInfoProcedureName;
            // CyclesCount is assigned only when a number is present; otherwise it keeps its
            // default. DataCollectionRate, by contrast, is set to null explicitly.
            if (headerViewModel.RunInfoCycleCountAsNumber.HasValue)
            {
                runInfo.CyclesCount = headerViewModel.RunInfoCycleCountAsNumber.Value;
            }

            if (headerViewModel.RunInfoDataCollectionRateAsNumber.HasValue)
            {
                var dataCollectionRate = headerViewModel.RunInfoDataCollectionRateAsNumber.Value;

                // An integer-valued rate is rounded half away from zero, so 2.5 becomes 3 and the
                // integer flag is set. Any other rate is narrowed to float, and the flag keeps its
                // default.
                if (headerViewModel.IsDataCollectionRateInteger())
                {
                    runInfo.DataCollectionRate = (int)Math.Round(dataCollectionRate, MidpointRounding.AwayFromZero);
                    runInfo.IsIntegerDataCollectionRate = true;
                }
                else
                {
                    runInfo.DataCollectionRate = (float)dataCollectionRate;
                }
            }
            else
            {
                runInfo.DataCollectionRate = null;
            }

            runInfo.RunningBuffer = headerViewModel.RunInfoRunningBuffer;
            runInfo.InstrumentType = headerViewModel.InstrumentType;
            runInfo.InstrumentId = headerViewModel.InstrumentId;
            runInfo.StartTime = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.RunStartTime);
            runInfo.EndTime = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.RunEndTime);
            runInfo.CreatedBy = headerViewModel.RunInfoCreatedBy;
            runInfo.CreatedOn = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.RunCreatedOn);

            // Chip name, type, lot and dates come from the header view model, while flow cells
            // come from the chip view model in PopulateChipDataInRunInfo.
            var chipInfo = new ChipInfo();
            runInfo.ChipInfo = chipInfo;
            chipInfo.Name = headerViewModel.ChipInfoName;
            chipInfo.ChipType = headerViewModel.ChipInfoType;
            chipInfo.LotNumber = headerViewModel.ChipInfoLotNumber;
            chipInfo.FirstDockDate = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.ChipFirstDockDate);
            chipInfo.LastModificationDate = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.ChipLastModificationDate);
            chipInfo.LastUseDate = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.ChipLastUseDate);
        }

        static RunMethodSummary MapRunMethodSummaryToDto(Common.MethodBuilderModel.MethodSummary.RunMethodSummary methodBuilderMethodSummary)
        {
            // The null-conditional skips the whole chain only when the summary itself is null. A
            // summary whose AssayStepSummaries is null makes Select throw ArgumentNullException.
            return new RunMethodSummary
            {
                AssayStepSummaries = methodBuilderMethodSummary?.AssayStepSummaries
                        .Select(a => MapAssayStepSummaryToDto(a)).ToList()
            };
        }

        static AssayStepSummary MapAssayStepSummaryToDto(Common.MethodBuilderModel.MethodSummary.AssayStepSummary a)
        {
            // Values is a new list with the same elements, so the DTO does not share the source
            // list instance. The same holds for command values below.
            return new AssayStepSummary(a.NumberOfCycles, a.Name)
            {
                Commands = a.Commands.Select(c => MapCommandSummaryToDto(c)).ToList(),
                Values = a.Values.Select(v => v).ToList()
            };
        }

        static CommandSummary MapCommandSummaryToDto(Common.MethodBuilderModel.MethodSummary.CommandSummary c)
        {
            return new CommandSummary(c.CommandName)
            {
                Values = c.Values.Select(v => v).ToList()
            };
        }


        static void PopulateChipDataInRunInfo(EvaluationPropertiesRunDetailsChipViewModel chipViewModel, RunInfo runInfo)
        {
            // ChipFlowCells is replaced on every call. Cells follow the order of FlowCells and
            // channels follow the order of Channels.
            runInfo.ChipFlowCells = new List<ChipFlowCell>();

            foreach (var flowCellViewModel in chipViewModel.FlowCells)
            {
                var chipFlowCell = new ChipFlowCell
                {
                    FlowCellName = flowCellViewModel.FlowCellName,
                    FlowCellChannels = new List<ChipFlowCellChannel>()
                };

                runInfo.ChipFlowCells.Add(chipFlowCell);

                foreach (var flowCellChannelPropertiesViewModel in flowCellViewModel.Channels)
                {
                    chipFlowCell.FlowCellChannels.Add(
                        CreateFlowCellChannel(flowCellChannelPropertiesViewModel.ChannelNumber, flowCellChannelPropertiesViewModel)
                    );
                }
            }
        }

        static ChipFlowCellChannel CreateFlowCellChannel(int channelNumber, EvaluationPropertiesChannelPropertiesViewModel channelProperties)
        {
            // A channel that is disabled or excluded gets the default sensorgram type. Otherwise
            // the CurveTypeOption is mapped to FlowCellSensorgramType by enum member name, so both
            // enums must share member names.
            var sensorgramType =
                !channelProperties.ChannelIsEnabled || !channelProperties.IncludeIsChecked
                    ? default(FlowCellSensorgramType)
                    : EnumHelper.MapByName<FlowCellSensorgramType>(channelProperties.SelectedCurveType);

            // IsEnabled and IsIncluded are exported as they are, even though SensorgramType was
            // already forced to its default for disabled or excluded channels. LigandLevel is
            // wrapped as a nullable base64 double.
            return new ChipFlowCellChannel
            {
                ChannelNumber = channelNumber,
                IsEnabled = channelProperties.ChannelIsEnabled,
                IsIncluded = channelProperties.IncludeIsChecked,
                SensorgramType = EnumDataConverter.ToEnumData(sensorgramType),
                Ligand = channelProperties.Ligand,
                LigandMolecularWeight = channelProperties.WeightAsNumber,
                LigandLevel = DoubleBase64Factory.CreateNullableDoubleBase64(channelProperties.LevelAsNumber),
                ImmobilizationRunName = channelProperties.ImmobilizationRunName,
                Timestamp = DateToStringConverter.ToIso8601WithUtcOffset(channelProperties.ChipSpotImmobilizationDate)
            };
        }

        static List<AppliedSignatureInfo> GetAppliedSignatures(EvaluationPropertiesDetailsViewModel detailsViewModel)
        {
            var appliedSignatures = new List<AppliedSignatureInfo>();

            // Signatures keep the order of the details' AppliedSignatures, and the list is empty
            // when there are none.
            foreach (var signature in detailsViewModel.AppliedSignatures)
            {
                var appliedSignature = new AppliedSignatureInfo();
                appliedSignatures.Add(appliedSignature);

                appliedSignature.Purpose = signature.Purpose;
                appliedSignature.SignedByUserFullName = signature.SignedByUserFullName;
                appliedSignature.SignedByUserIdentityName = signature.SignedByUserIdentity;
                // SignatureDate goes through Convert.ToDateTime, which parses strings with the
                // current culture and throws FormatException on unparseable text. The
                // DateTime-to-DateTimeOffset cast then uses the local offset unless the Kind is
                // Utc.
                appliedSignature.SignatureDate = DateToStringConverter.ToIso8601WithUtcOffset((DateTimeOffset)Convert.ToDateTime(signature.SignatureDate));
                appliedSignature.Decision = signature.Decision;
                appliedSignature.Comment = signature.Comment;
            }

            return appliedSignatures;
        }
    }
}
