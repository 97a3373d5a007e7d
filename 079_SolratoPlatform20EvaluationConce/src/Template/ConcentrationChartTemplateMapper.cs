/*
 * Converts between ConcentrationChartEntity and ConcentrationChartTemplateModel in both
 * directions, with one method mirroring the other. Settings and caption go through the shared
 * chart mappers. The data label source goes through a ConcentrationCurveSourceTemplateMapper, so
 * concentration column sources survive a round trip. A null root argument throws, and a null data
 * label source stays null.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Template
{
    public static class ConcentrationChartTemplateMapper
    {
        public static ConcentrationChartTemplateModel MapToModel(ConcentrationChartEntity entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            var curveSourceMapper = new ConcentrationCurveSourceTemplateMapper();
            // The null check on SelectedDataLabelSource is required because the curve source
            // mapper throws ArgumentNullException on null input.
            return new ConcentrationChartTemplateModel
            {
                Settings = ChartSettingsTemplateMapper.MapToModel(entity.Settings),
                Caption = ChartCaptionTemplateMapper.MapToModel(entity.Caption),
                SelectedDataLabelSource = entity.SelectedDataLabelSource != null ? curveSourceMapper.MapToModel(entity.SelectedDataLabelSource) : null,
            };
        }

        public static ConcentrationChartEntity MapToEntity(ConcentrationChartTemplateModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            var curveSourceMapper = new ConcentrationCurveSourceTemplateMapper();
            return new ConcentrationChartEntity
            {
                Settings = ChartSettingsTemplateMapper.MapToEntity(model.Settings),
                Caption = ChartCaptionTemplateMapper.MapToEntity(model.Caption),
                SelectedDataLabelSource = model.SelectedDataLabelSource != null ? curveSourceMapper.MapToEntity(model.SelectedDataLabelSource) : null,
            };
        }
    }

    /// <summary>
    /// SelectedDataLabelSource is typed as the base source model, so it can also hold a
    /// ConcentrationColumnSourceTemplateModel.
    /// </summary>
    public class ConcentrationChartTemplateModel
    {
        public ChartSettingsTemplateModel Settings { get; set; }
        public ChartCaptionTemplateModel Caption { get; set; }
        public CurveSourceTemplateModel SelectedDataLabelSource { get; set; }
    }
}
