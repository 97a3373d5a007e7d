/*
 * Converts between the stored plot GUI state entity and its template model by copying the three
 * flags and mapping each dashboard element through the shared dashboard element mapper.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState.Template
{
    internal static class PlotGuiStateTemplateMapper
    {
        public static PlotGuiStateTemplateModel MapToModel(PlotGuiStateEntity entity)
        {
            var templateModel = new PlotGuiStateTemplateModel
                    {
                        IsExcludedDataShown = entity.IsExcludedDataShown,
                        IsCurveMarkersShown = entity.IsCurveMarkersShown,
                        IsSettingsVisible = entity.IsSettingsVisible
                    };

            // The template's element list is get-only and created empty by its constructor, so
            // mapped elements are appended; the entity's element order is kept.
            templateModel.DashboardElementGuiStates.AddRange(
                entity.DashboardElements.Select(DashboardElementGuiStateTemplateMapper.MapToModel));

            return templateModel;
        }

        public static PlotGuiStateEntity MapToEntity(PlotGuiStateTemplateModel model)
        {
            // The new list keeps the template's element order, and no default elements are added
            // here, so a template missing an identifier yields an entity whose matching
            // PlotGuiStateModel accessor throws.
            return new PlotGuiStateEntity
                   {
                       IsExcludedDataShown = model.IsExcludedDataShown,
                       IsCurveMarkersShown = model.IsCurveMarkersShown,
                       IsSettingsVisible = model.IsSettingsVisible,
                       DashboardElements = model.DashboardElementGuiStates.Select(DashboardElementGuiStateTemplateMapper.MapToEntity).ToList()
                   };
        }
    }
}
