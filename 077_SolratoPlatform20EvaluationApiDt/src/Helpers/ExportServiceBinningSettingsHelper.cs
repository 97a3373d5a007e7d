/*
 * Converts epitope binning state into export DTOs. GetBinningSettings copies the unidirectional
 * flag and maps the choice for uncertain results to a BinUncertain value. GetBinConnectionGroups
 * reruns the shared result mapper once for each curve group. It converts that group's bin chart
 * connections into BinConnections through GetBinConnections and the direction and weight mappers.
 * After the loop it calls UpdateResults again without arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceBinningSettingsHelper
    {

        /// <summary>
        /// Uncertain becomes Separately, Blocking becomes AsBlocking and NonBlocking becomes
        /// AsNonBlocking. Any other choice throws from BinningSettingsTypeName before the object is
        /// built.
        /// </summary>
        public static BinningSettings GetBinningSettings(EpitopeBinningSettingsViewModel epitopeBinningSettingsViewModel)
        {
            return new BinningSettings
            {
                IncludeUniDirectional = epitopeBinningSettingsViewModel.IsIncludeUnidirectional,
                BinUncertain = BinningSettingsTypeName(epitopeBinningSettingsViewModel.BlockingCriteriaChoice).ToEnumData()
            };
        }

        private static BinUncertain BinningSettingsTypeName(
         EpitopeBinningTreatUncertainAsOption epitopeBinningTreatUncertainAsOption)
        {
            switch (epitopeBinningTreatUncertainAsOption)
            {
                case EpitopeBinningTreatUncertainAsOption.Uncertain:
                    return BinUncertain.Separately;
                case EpitopeBinningTreatUncertainAsOption.Blocking:
                    return BinUncertain.AsBlocking;
                case EpitopeBinningTreatUncertainAsOption.NonBlocking:
                    return BinUncertain.AsNonBlocking;
                default:
                    throw new ArgumentOutOfRangeException(nameof(epitopeBinningTreatUncertainAsOption),
                        epitopeBinningTreatUncertainAsOption, null);
            }
        }

        /// <summary>
        /// Returns one entry per curve group, in the grouping model's order. With no groups the
        /// list is empty, but the final UpdateResults call still runs.
        /// </summary>
        public static List<EpitopeBinningCurveGroup> GetBinConnectionGroups(EpitopeBinningModel model)
        {
            var epitopeBinningCurveGroups = new List<EpitopeBinningCurveGroup>();
            // ToList takes a snapshot, so the loop walks a fixed list while the mapper is being
            // updated.
            var groups = model.GroupingModel.CurveGroups.ToList();
            foreach (var group in groups)
            {
                // Narrows the mapper to this single group, with false as the second argument, so
                // that GetResults below reflects only this group.
                model.ResultMapper.UpdateResults(new[] { @group }, false);
                // Distinct is deferred. GetBinConnections enumerates it within this same
                // iteration, before the next group replaces the mapper's results, so the
                // connections belong to this group.
                var connections = BinChartModel.GetConnections(model.ResultMapper.ResultProvider.GetResults()).Distinct();
                epitopeBinningCurveGroups.Add(new EpitopeBinningCurveGroup
                {
                    GroupKey = group.GroupKey,
                    BinConnections = GetBinConnections(connections)
                });
            }
            // The per-group binning above replaced the mapper's results; restore them for the selected groups.
            model.ResultMapper.UpdateResults();

            return epitopeBinningCurveGroups;
        }

        /// <summary>
        /// Copies each connection's StartId and StopId unchanged as the from and to bin numbers.
        /// Direction and weight go through their mappers, so an unknown value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static List<BinConnections> GetBinConnections(IEnumerable<BinChartConnectionModel> connections)
        {
            var binConnections = new List<BinConnections>();
            foreach (var connection in connections)
            {
                binConnections.Add(new BinConnections
                {
                    FromBinNumber = connection.StartId,
                    ToBinNumber = connection.StopId,
                    BinDirection = GetBinDirection(connection.Direction).ToEnumData(),
                    BinWeight = GetBinWeight(connection.Weight).ToEnumData()
                });
            }
            return binConnections;
        }


        /// <summary>
        /// OneWay connections export as UniDirectional, and TwoWay ones as BiDirectional.
        /// </summary>
        private static Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning.BinDirection GetBinDirection(BinChartDirection direction)
        {
            switch (direction)
            {
                case BinChartDirection.OneWay:
                    return global::Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning.BinDirection.UniDirectional;
                case BinChartDirection.TwoWay:
                    return global::Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning.BinDirection.BiDirectional;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Weak connections export as Uncertain, and Strong ones as Blocking.
        /// </summary>
        private static Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning.BinWeight GetBinWeight(
            BinChartWeight binChartWeight)
        {
            switch (binChartWeight)
            {
                case BinChartWeight.Weak:
                    return global::Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning.BinWeight.Uncertain;
                case BinChartWeight.Strong:
                    return global::Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning.BinWeight.Blocking;
                default:
                    throw new ArgumentOutOfRangeException(nameof(binChartWeight), binChartWeight, null);
            }
        }
    }
}
