/*
 * Copies the three remove-range flags (matching cycle, matching channel, around injections) into
 * an API remove-range settings object. The two overloads read the same-named properties from
 * either the sensorgram chart ranges view model or the sample chart ranges view model, so both
 * produce the same output shape.
 */
using ApiDto = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;


namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceRemoveRangeSettingsHelper
    {
        /// <summary>
        /// Sensorgram chart variant; RemoveRangeAroundInject feeds the start-and-end-of-injections
        /// flag.
        /// </summary>
        public static ApiDto.RemoveRangeSettings GetRemoveRangeSettings(SensorgramChartRangesViewModel sensorgramChartRangesViewModel)
        {
            return new ApiDto.RemoveRangeSettings()
            {
                RemoveRangeInSelectedGroupsWithMatchingCycle = sensorgramChartRangesViewModel.MatchCycle,
                RemoveRangeInSelectedGroupsWithMatchingChannel = sensorgramChartRangesViewModel.MatchChannel,
                RemoveRangesAtStartAndEndOfInjections = sensorgramChartRangesViewModel.RemoveRangeAroundInject
            };
        }
        /// <summary>
        /// Sample chart variant with the same field mapping as the sensorgram overload.
        /// </summary>
        public static ApiDto.RemoveRangeSettings GetRemoveRangeSettings(SampleChartRangesViewModel sampleChartRanges)
        {
            return new ApiDto.RemoveRangeSettings()
            {
                RemoveRangeInSelectedGroupsWithMatchingCycle = sampleChartRanges.MatchCycle,
                RemoveRangeInSelectedGroupsWithMatchingChannel = sampleChartRanges.MatchChannel,
                RemoveRangesAtStartAndEndOfInjections = sampleChartRanges.RemoveRangeAroundInject
            };
        }
    }
}
