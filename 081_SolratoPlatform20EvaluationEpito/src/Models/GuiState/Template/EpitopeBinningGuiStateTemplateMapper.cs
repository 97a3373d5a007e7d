/*
 * Converts between the persisted epitope binning GUI-state entity and its template model in both
 * directions. It copies the three flags and maps each dashboard element through the shared
 * dashboard element mapper, keeping element order.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState.Template
{
    internal static class EpitopeBinningGuiStateTemplateMapper
    {
        public static EpitopeBinningGuiStateTemplateModel MapToModel(EpitopeBinningGuiStateEntity entity)
        {
            var model = new EpitopeBinningGuiStateTemplateModel
            {
                IsExcludedDataShown = entity.IsExcludedDataShown,
                IsCurveMarkersShown = entity.IsCurveMarkersShown,
                IsSettingsVisible = entity.IsSettingsVisible
            };

            // Appends to the list the model's constructor creates, so the elements keep the
            // entity's order.
            model.DashboardElementGuiStates.AddRange(entity.DashboardElements.Select(DashboardElementGuiStateTemplateMapper.MapToModel));
            return model;
        }

        public static EpitopeBinningGuiStateEntity MapToEntity(EpitopeBinningGuiStateTemplateModel model)
        {
            // Builds a new entity and a new element list, so the result shares no list with the
            // template model.
            return new EpitopeBinningGuiStateEntity
            {
                IsExcludedDataShown = model.IsExcludedDataShown,
                IsCurveMarkersShown = model.IsCurveMarkersShown,
                IsSettingsVisible = model.IsSettingsVisible,
                DashboardElements = model.DashboardElementGuiStates.Select(DashboardElementGuiStateTemplateMapper.MapToEntity).ToList()
            };
        }
    }
}
