/*
 * Copies a sensorgram GUI state between its persisted entity form and its template form. The three
 * visibility flags are copied directly, and DashboardElementGuiStateTemplateMapper converts each
 * dashboard element one by one, keeping the list order.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState.Template
{
  internal static class SensorgramGuiStateTemplateMapper
  {
    public static SensorgramGuiStateTemplateModel MapToModel(SensorgramGuiStateEntity entity)
    {
      var result = new SensorgramGuiStateTemplateModel
      {
        IsExcludedDataShown = entity.IsExcludedDataShown,
        IsCurveMarkersShown = entity.IsCurveMarkersShown,
        IsSettingsVisible = entity.IsSettingsVisible
      };
      // The template's element list is get-only and created in its constructor, so the mapped
      // elements are appended to it rather than assigned.
      result.DashboardElementGuiStates.AddRange(entity.DashboardElements.Select(DashboardElementGuiStateTemplateMapper.MapToModel));
      return result;
    }

    public static SensorgramGuiStateEntity MapToEntity(SensorgramGuiStateTemplateModel model)
    {
      var result = new SensorgramGuiStateEntity
      {
        IsExcludedDataShown = model.IsExcludedDataShown,
        IsCurveMarkersShown = model.IsCurveMarkersShown,
        IsSettingsVisible = model.IsSettingsVisible,
        DashboardElements = model.DashboardElementGuiStates.Select(DashboardElementGuiStateTemplateMapper.MapToEntity).ToList()
      };
      return result;
    }
  }
}
