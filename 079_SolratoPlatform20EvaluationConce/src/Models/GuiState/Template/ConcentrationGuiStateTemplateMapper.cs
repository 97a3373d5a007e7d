/*
 * Converts concentration GUI display state between the stored entity and the template model, in
 * both directions. Each direction copies the three display flags and maps each dashboard element
 * through DashboardElementGuiStateTemplateMapper, keeping element order.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState.Template
{
    internal class ConcentrationGuiStateTemplateMapper
    {
        public static ConcentrationGuiStateTemplateModel MapToModel(ConcentrationGuiStateEntity entity)
        {
            var model = new ConcentrationGuiStateTemplateModel
            {
                IsExcludedDataShown = entity.IsExcludedDataShown,
                IsCurveMarkersShown = entity.IsCurveMarkersShown,
                IsSettingsVisible = entity.IsSettingsVisible
            };

            // Appends the mapped elements to the collection the new model already holds rather
            // than replacing it. A null DashboardElements on the entity throws here.
            model.DashboardElementGuiStates.AddRange(entity.DashboardElements.Select(DashboardElementGuiStateTemplateMapper.MapToModel));
            return model;
        }

        public static ConcentrationGuiStateEntity MapToEntity(ConcentrationGuiStateTemplateModel model)
        {
            return new ConcentrationGuiStateEntity
            {
                IsExcludedDataShown = model.IsExcludedDataShown,
                IsCurveMarkersShown = model.IsCurveMarkersShown,
                IsSettingsVisible = model.IsSettingsVisible,
                DashboardElements = model.DashboardElementGuiStates.Select(DashboardElementGuiStateTemplateMapper.MapToEntity).ToList()
            };
        }
    }
}
