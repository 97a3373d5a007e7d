/*
 * Converts kinetics GUI state in both directions between the stored entity and the template model.
 * The three flags are copied, and each dashboard element goes through the shared element template
 * mapper. Element order is kept as given; neither direction applies the classification reordering
 * that KineticsGuiStateModel does on read.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template
{
    internal class KineticsGuiStateTemplateMapper
    {
        public static KineticsGuiStateTemplateModel MapToModel(KineticsGuiStateEntity entity)
        {
            var model = new KineticsGuiStateTemplateModel
            {
                IsExcludedDataShown = entity.IsExcludedDataShown,
                IsCurveMarkersShown = entity.IsCurveMarkersShown,
                IsSettingsVisible = entity.IsSettingsVisible,
            };

            // The model's list is created empty in its constructor and has no setter, so the
            // mapped elements are appended to it rather than assigned.
            model.DashboardElementGuiStates.AddRange(entity.DashboardElements.Select(DashboardElementGuiStateTemplateMapper.MapToModel));

            return model;
        }

        public static KineticsGuiStateEntity MapToEntity(KineticsGuiStateTemplateModel model)
        {
            return new KineticsGuiStateEntity
            {
                IsExcludedDataShown = model.IsExcludedDataShown,
                IsCurveMarkersShown = model.IsCurveMarkersShown,
                IsSettingsVisible = model.IsSettingsVisible,
                DashboardElements = model.DashboardElementGuiStates.Select(DashboardElementGuiStateTemplateMapper.MapToEntity).ToList(),
            };
        }
    }
}
