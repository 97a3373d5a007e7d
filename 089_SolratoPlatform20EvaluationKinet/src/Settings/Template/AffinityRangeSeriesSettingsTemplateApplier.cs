/*
 * Copies a saved affinity-range template onto a series. Each series option is updated from the
 * template option at the same relative position, and the selected position is copied. When that
 * position converts to an assigned classification, the series' affinity-range-position
 * classification is marked as assigned.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    internal static class AffinityRangeSeriesSettingsTemplateApplier
    {
        public static void Apply(AffinityRangeSeriesSettingsTemplateModel templateModel, SeriesModel seriesModel)
        {
            // ToDictionary throws if the template holds two options with the same relative
            // position.
            var optionMap = templateModel.Options.ToDictionary(o => o.RelativePosition, o => o);
            var affinityRangeSeriesSettings = seriesModel.AffinityRangeSeriesSettings;

            foreach (var option in affinityRangeSeriesSettings.Options)
            {
                // A series position missing from the template throws KeyNotFoundException.
                // Template options with no matching series option are ignored.
                AffinityRangeTemplateApplier.Apply(optionMap[option.RelativePosition], option);
            }

            affinityRangeSeriesSettings.SelectedRelativePosition = templateModel.SelectedRelativePosition;

            // The flag is only ever set to true here. A failed conversion or a false result leaves
            // the existing assignment unchanged.
            if (AffinityRangePositionConverter.TryConvertToIsAffinityRangePositionClassificationAssigned(
                templateModel.SelectedRelativePosition,
                out var classificationAssigned) && classificationAssigned)
            {
                seriesModel.MachineLearning.Classifications.SetIsAssigned(
                    MachineLearning.DataModels.ClassificationType.AffinityRangePosition, true);
            }
        }
    }
}
