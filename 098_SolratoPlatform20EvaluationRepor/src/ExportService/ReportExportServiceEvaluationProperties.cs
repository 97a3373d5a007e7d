/*
 * Copies the evaluation's property view models into the ReportEvaluationProperties part of a
 * report evaluation. ExportEvaluation checks its inputs and first fills the evaluation details,
 * with the published procedure and run list, from the shown details view model. It then adds one
 * detailed run entry per run item, each with its header, chip and flow cell channels. Dates are
 * turned into ISO 8601 strings with UTC offset throughout. The finished properties object is
 * attached to the evaluation only after both parts are filled.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    internal static class ReportExportServiceEvaluationProperties
    {
        /// <summary>
        /// When the evaluation or the properties view model is null, this returns a failed result
        /// with no error text and leaves the evaluation untouched. Only these two arguments are
        /// checked for null.
        /// </summary>
        internal static ReportDataExportResult ExportEvaluation(
            ConnectionStringParser connectionStringParser,
            EvaluationPropertiesViewModel propertiesViewModel,
            ReportEvaluation reportEvaluation)
        {
            if (reportEvaluation != null && propertiesViewModel != null)
            {
                var reportEvaluationProperties = new ReportEvaluationProperties();
                // ShownItem is cast directly, so an object of any other type throws
                // InvalidCastException.
                ExportEvaluationDetails((EvaluationPropertiesDetailsViewModel)propertiesViewModel.ShownItem, connectionStringParser, reportEvaluationProperties);
                ExportRunDetails(propertiesViewModel.RunItems, reportEvaluationProperties);
                reportEvaluation.EvaluationProperties = reportEvaluationProperties;
                return new ReportDataExportResult { IsSuccess = true };
            }
            return new ReportDataExportResult { IsSuccess = false };
        }

        private static void ExportEvaluationDetails(
            EvaluationPropertiesDetailsViewModel detailsViewModel, 
            ConnectionStringParser connectionStringParser,
            ReportEvaluationProperties evaluationProperties)
        {
            // The database server and id come from the connection string parser; every other field
            // comes from the details view model.
            var info = new ReportEvaluationInfo
            {
                Name = detailsViewModel.EvaluationName,
                Version = detailsViewModel.EvaluationVersion,
                DatabaseServerName = connectionStringParser.ServerName,
                DatabaseId = connectionStringParser.DatabaseId,
                Path = detailsViewModel.EvaluationFolderPath,
                IdentityName = detailsViewModel.IdentityName,
                ModifiedBy = detailsViewModel.ModifiedBy,
                DateModified = DateToStringConverter.ToIso8601WithUtcOffset(detailsViewModel.EvaluationModifiedDate),
                SoftwareVersion = detailsViewModel.SoftwareVersion,
                SoftwareName = detailsViewModel.SoftwareName,
                PublishedProcedureInfo = PublishedProcedureInfo(detailsViewModel),
            };
            
            evaluationProperties.EvaluationInfo = info;

            // The run summaries are read from the same details view model and stored after the
            // info.
            EvaluationRunInfo(detailsViewModel, evaluationProperties);
        }

        private static ReportPublishedProcedureInfo PublishedProcedureInfo(
            EvaluationPropertiesDetailsViewModel detailsViewModel)
        {
            return new ReportPublishedProcedureInfo
            {
                Name = detailsViewModel.PublishedProcedureName,
                VersionNumber = detailsViewModel.PublishedProcedureVersionAsNumber,
                Path = detailsViewModel.PublishedProcedurePath,
                CreatedByFullName = detailsViewModel.PublishedProcedureCreatedByFullName,
                CreatedByIdentityName = detailsViewModel.PublishedProcedureCreatedByIdentityName,
                EffectiveDate = DateToStringConverter.ToIso8601WithUtcOffset(detailsViewModel.PublishedProcedureEffectiveDateTimeOffset)
            };
        }

        /// <summary>
        /// Replaces the run info list with a new one that holds one entry per run, in the order of
        /// Runs; if there are no runs, the list is empty rather than null.
        /// </summary>
        private static void EvaluationRunInfo(
            EvaluationPropertiesDetailsViewModel detailsViewModel, 
            ReportEvaluationProperties evaluationProperties)
        {
            evaluationProperties.EvaluationRunInfos = new List<ReportEvaluationRunInfo>();
            foreach (var evaluationRunInfo in detailsViewModel.Runs)
            {
                var runInfo = new ReportEvaluationRunInfo();
                // The entry is added before its fields are set; because the list holds the same
                // object, it sees the filled values.
                evaluationProperties.EvaluationRunInfos.Add(runInfo);
                runInfo.RunNumberVisible = evaluationRunInfo.RunNumberVisible;
                runInfo.Name = evaluationRunInfo.RunName;
                runInfo.RunNumber = evaluationRunInfo.RunNumber;
                runInfo.Path = evaluationRunInfo.RunFolderPath;
                runInfo.CreatedBy = evaluationRunInfo.CreatedBy;
                runInfo.CreatedOn = DateToStringConverter.ToIso8601WithUtcOffset(evaluationRunInfo.RunCreatedDate);
                runInfo.IdentityName = evaluationRunInfo.IdentityName;
            }
        }

        /// <summary>
        /// Replaces the detailed run list with one entry per run item, in order. Each entry gets
        /// its header fields first and then its chip flow cells, both from that run's details view
        /// model.
        /// </summary>
        private static void ExportRunDetails(IEnumerable<EvaluationRunViewModel> runViewModels, ReportEvaluationProperties evaluationProperties)
        {
            evaluationProperties.DetailedRunInfos = new List<ReportDetailedRunInfo>();
            foreach (var runViewModel in runViewModels)
            {
                var detailedRunInfo = new ReportDetailedRunInfo();
                evaluationProperties.DetailedRunInfos.Add(detailedRunInfo);
                ExportRunDetails(runViewModel.RunDetailsViewModel.HeaderViewModel, detailedRunInfo);
                ExportRunDetailsChip(runViewModel.RunDetailsViewModel.ChipViewModel, detailedRunInfo);
            }
        }
        
        private static void ExportRunDetails(
            EvaluationPropertiesRunDetailsHeaderViewModel headerViewModel,
            ReportDetailedRunInfo detailedRunInfo)
        {
            detailedRunInfo.Name = headerViewModel.RunInfoName;
            detailedRunInfo.Path = headerViewModel.RunInfoFolderPath;
            // When ShowMethodInfo is off, the method name is exported as null. The method summary
            // is still built from the method XML, and the flag is exported alongside it.
            detailedRunInfo.RunMethod = headerViewModel.ShowMethodInfo ? headerViewModel.RunInfoMethodName : null;
            detailedRunInfo.RunMethodSummary = RunMethodSummaryGenerator.Build(headerViewModel.RunMethodAsXml);
            detailedRunInfo.IsRunMethodVisible = headerViewModel.ShowMethodInfo;
            detailedRunInfo.RunProcedure = headerViewModel.RunInfoProcedureName;
            // A missing cycle count leaves CyclesCount unset.
            var cycleCountAsNumber = headerViewModel.RunInfoCycleCountAsNumber;
            if (cycleCountAsNumber.HasValue)
            {
                detailedRunInfo.CyclesCount = cycleCountAsNumber.Value;
            }

            var dataCollectionRateAsNumber = headerViewModel.RunInfoDataCollectionRateAsNumber;
            if (dataCollectionRateAsNumber.HasValue)
            {
                // For an integer rate, the value is rounded half away from zero, so 10.5 becomes
                // 11, and the integer flag is set. Otherwise the raw value is kept and the flag is
                // left unset.
                if (headerViewModel.IsDataCollectionRateInteger())
                {
                    detailedRunInfo.DataCollectionRate = (int) Math.Round(dataCollectionRateAsNumber.Value, MidpointRounding.AwayFromZero);
                    detailedRunInfo.IsIntegererDataCollectionRate = true;
                }
                else
                {
                    detailedRunInfo.DataCollectionRate = dataCollectionRateAsNumber.Value;
                }
            }
            else
            {
                // A missing rate is written explicitly as null.
                detailedRunInfo.DataCollectionRate = null;
            }

            detailedRunInfo.RunningBuffer = headerViewModel.RunInfoRunningBuffer;
            detailedRunInfo.InstrumentType = headerViewModel.InstrumentType;
            detailedRunInfo.InstrumentId = headerViewModel.InstrumentId;
            detailedRunInfo.StartTime = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.RunStartTime);
            detailedRunInfo.EndTime = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.RunEndTime);
            detailedRunInfo.CreatedBy = headerViewModel.RunInfoCreatedBy;
            detailedRunInfo.CreatedOn = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.RunCreatedOn);

            {
                // chip info
                var reportChipInfo = new ReportChipInfo();
                // Chip identity and dates come from the header view model; the flow cells come
                // from the chip view model in ExportRunDetailsChip.
                detailedRunInfo.ChipInfo = reportChipInfo;

                reportChipInfo.Name = headerViewModel.ChipInfoName;
                reportChipInfo.ChipType = headerViewModel.ChipInfoType;
                reportChipInfo.LotNumber = headerViewModel.ChipInfoLotNumber;
                reportChipInfo.FirstDockDate = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.ChipFirstDockDate);
                reportChipInfo.LastModificationDate = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.ChipLastModificationDate);
                reportChipInfo.LastUseDate = DateToStringConverter.ToIso8601WithUtcOffset(headerViewModel.ChipLastUseDate);
            }
        }

        /// <summary>
        /// Creates one flow cell entry per flow cell of the chip view model, each holding one
        /// channel entry per channel, in the given order.
        /// </summary>
        private static void ExportRunDetailsChip(
            EvaluationPropertiesRunDetailsChipViewModel chipViewModel,
            ReportDetailedRunInfo detailedRunInfo)
        {
            detailedRunInfo.ChipFlowCells = new List<ReportChipFlowCell>();

            foreach (var chipViewModelFlowCell in chipViewModel.FlowCells)
            {
                var chipFlowCell = new ReportChipFlowCell
                {
                    FlowCellName = chipViewModelFlowCell.FlowCellName,
                    FlowCellChannelsTimestampHeaderText = chipViewModelFlowCell.DateText,
                    FlowCellChannels = new List<ReportChipFlowCellChannel>()
                };
                detailedRunInfo.ChipFlowCells.Add(chipFlowCell);

                foreach (var channelProperties in chipViewModelFlowCell.Channels)
                {
                    chipFlowCell.FlowCellChannels.Add(CreateFlowCellChannel(channelProperties.ChannelNumber, channelProperties));
                }
            }
        }

        /// <summary>
        /// A channel counts as used only when it is both enabled and included. Its sensorgram type
        /// is then the name of the selected curve type; otherwise it is the fixed text "Not used in
        /// run".
        /// </summary>
        private static ReportChipFlowCellChannel CreateFlowCellChannel(int channelNumber, EvaluationPropertiesChannelPropertiesViewModel channelProperties)
        {
            return new ReportChipFlowCellChannel
            {
                ChannelNumber = channelNumber,
                IsEnabled = channelProperties.ChannelIsEnabled,
                IsIncluded = channelProperties.IncludeIsChecked,
                SensorgramType = channelProperties.ChannelIsEnabled && channelProperties.IncludeIsChecked
                    ? channelProperties.SelectedCurveType.ToString()
                    : "Not used in run",
                Ligand = channelProperties.Ligand,
                LigandMolecularWeight = channelProperties.WeightAsNumber,
                LigandLevel = channelProperties.LevelAsNumber,
                ImmobilizationRunName = channelProperties.ImmobilizationRunName,
                Timestamp = DateToStringConverter.ToIso8601WithUtcOffset(channelProperties.ChipSpotImmobilizationDate),
            };
        }
    }
}
