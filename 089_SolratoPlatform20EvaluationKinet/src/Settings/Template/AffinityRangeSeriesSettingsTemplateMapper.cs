/*
 * Converts affinity-range series template settings between the persisted entity and the business
 * template model, in both directions with the same shape. Options are mapped one by one, in order,
 * through AffinityRangeTemplateMapper. The selected relative position is converted between the
 * business and DAL enum types with MapByNameFast.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    internal static class AffinityRangeSeriesSettingsTemplateMapper
    {
        public static AffinityRangeSeriesSettingsTemplateModel MapToModel(
            AffinityRangeSeriesSettingsEntity entity)
        {
            // ToList materializes the mapped options, so the model holds a finished list rather
            // than a deferred query over the entity.
            return new AffinityRangeSeriesSettingsTemplateModel
            {
                Options = entity.Options
                                .Select(AffinityRangeTemplateMapper.MapToModel)
                                .ToList(),
                SelectedRelativePosition = entity.SelectedRelativePosition.MapByNameFast<RelativePosition>()
            };
        }

        public static AffinityRangeSeriesSettingsEntity MapToEntity(
            AffinityRangeSeriesSettingsTemplateModel model)
        {
            // This is the reverse of MapToModel. The option order and the selected position
            // survive a round trip.
            return new AffinityRangeSeriesSettingsEntity
            {
                Options = model.Options
                               .Select(AffinityRangeTemplateMapper.MapToEntity)
                               .ToList(),
                SelectedRelativePosition = model.SelectedRelativePosition.MapByNameFast<RelativePositionDal>()
            };
        }
    }

    /// <summary>
    /// Options and SelectedRelativePosition are set independently. SelectedAffinityRange only works
    /// when one option carries the selected position.
    /// </summary>
    public sealed class AffinityRangeSeriesSettingsTemplateModel
    {
        public IReadOnlyList<AffinityRangeTemplateModel> Options { get; set; }
        public RelativePosition SelectedRelativePosition { get; set; }
        /// <summary>
        /// First throws InvalidOperationException when no option has the selected position. With
        /// duplicate positions, the earliest option is returned.
        /// </summary>
        public AffinityRangeTemplateModel SelectedAffinityRange => Options.First(o => o.RelativePosition == SelectedRelativePosition);
    }
}
