/*
 * Maps a whole sensorgram chart between entity and template model by combining the alignments
 * mapper and the settings mapper. Each direction rejects a null argument with
 * ArgumentNullException and returns a newly built object.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template
{
    public static class SensorgramChartTemplateMapper
    {
        /// <summary>
        /// Only the top-level entity is checked here; its two sub-entities go to the nested mappers
        /// as they are.
        /// </summary>
        public static SensorgramChartTemplateModel MapToModel(SensorgramChartEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new SensorgramChartTemplateModel
            {
                AlignmentsModel = AlignmentsTemplateMapper.MapToModel(entity.AlignmentsEntity),
                SensorgramChartSettingsModel = SensorgramChartSettingsTemplateMapper.MapToModel(entity.SensorgramChartSettingsEntity)
            };
        }

        public static SensorgramChartEntity MapToEntity(SensorgramChartTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new SensorgramChartEntity
            {
                AlignmentsEntity = AlignmentsTemplateMapper.MapToEntity(model.AlignmentsModel),
                SensorgramChartSettingsEntity = SensorgramChartSettingsTemplateMapper.MapToEntity(model.SensorgramChartSettingsModel)
            };
        }
    }
}
