/*
 * Template form of the sensorgram GUI state: three flags plus a dashboard element template list
 * that is always present. The three element properties find their entry by the ids defined on
 * SensorgramGuiStateModel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState.Template
{
  public class SensorgramGuiStateTemplateModel : IEvaluationItemGuiStateTemplate
  {
    public bool IsExcludedDataShown { get; set; }

    public bool IsCurveMarkersShown { get; set; }

    public bool IsSettingsVisible { get; set; }

    public List<DashboardElementGuiStateTemplateModel> DashboardElementGuiStates { get; }

    public SensorgramGuiStateTemplateModel()
    {
      // The list is created here so the get-only property is never null; callers fill it, as
      // SensorgramGuiStateTemplateMapper.MapToModel does.
      DashboardElementGuiStates = new List<DashboardElementGuiStateTemplateModel>();
    }

    /// <summary>
    /// Single throws InvalidOperationException if the list lacks this id or holds it more than
    /// once, as in a newly constructed, empty template.
    /// </summary>
    public DashboardElementGuiStateTemplateModel ThumbnailsDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(SensorgramGuiStateModel.ThumbnailsDashboardElementId));

    public DashboardElementGuiStateTemplateModel ChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(SensorgramGuiStateModel.ChartDashboardElementId));

    public DashboardElementGuiStateTemplateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(SensorgramGuiStateModel.TableDashboardElementId));
  }
}
