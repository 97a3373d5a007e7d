/*
 * Wraps a persisted SensorgramGuiStateEntity so the sensorgram view's GUI settings are read and
 * written straight through that entity. Three dashboard elements (thumbnails, chart and table)
 * have fixed string ids. Static helpers build a default entity that stacks them in rows 0, 1 and 2
 * of column 0. The per-element accessors find their element by id in a wrapper list rebuilt from
 * the entity on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState
{
  public class SensorgramGuiStateModel : IEvaluationItemGuiState, IEvalItemSettingsPanelGuiState
  {
    /// <summary>
    /// Default layout constants put thumbnails in row 0, chart in row 1 and table in row 2, all in
    /// column 0 and visible. CreateDefaultEntity writes the same values as literals.
    /// </summary>
    public const int ThumbnailsElementRowIndexDefault = 0;

    public const int ThumbnailsElementColumnIndexDefault = 0;

    public const bool ThumbnailsElementIsVisibleDefault = true;

    public const int ChartElementRowIndexDefault = 1;

    public const int ChartElementColumnIndexDefault = 0;

    public const bool ChartElementIsVisibleDefault = true;

    public const int TableElementRowIndexDefault = 2;

    public const int TableElementColumnIndexDefault = 0;

    public const bool TableElementIsVisibleDefault = true;

    /// <summary>
    /// These ids must match dashboard entries in the entity, and each one must appear exactly once
    /// for the lookup properties below.
    /// </summary>
    public static string ThumbnailsDashboardElementId => "SensorgramThumbnails";

    public static string ChartDashboardElementId => "SensorgramChart";

    public static string TableDashboardElementId => "SensorgramTable";

    private readonly SensorgramGuiStateEntity _entity;

    public SensorgramGuiStateModel(SensorgramGuiStateEntity entity)
    {
      _entity = entity;
    }

    /// <summary>
    /// Builds a new entity on each call, with settings, excluded data and curve markers all shown
    /// and the three elements in their default positions.
    /// </summary>
    public static SensorgramGuiStateEntity CreateDefaultEntity()
    {
      var result = new SensorgramGuiStateEntity
      {
        IsSettingsVisible = true,
        IsExcludedDataShown = true,
        IsCurveMarkersShown = true,
        DashboardElements = new List<DashboardElementGuiStateEntity> { new DashboardElementGuiStateEntity { Identifier = ThumbnailsDashboardElementId, IsVisible = true, RowIndex = 0, ColumnIndex = 0 }, new DashboardElementGuiStateEntity { Identifier = ChartDashboardElementId, IsVisible = true, RowIndex = 1, ColumnIndex = 0 }, new DashboardElementGuiStateEntity { Identifier = TableDashboardElementId, IsVisible = true, RowIndex = 2, ColumnIndex = 0 } }
      };
      return result;
    }

    /// <summary>
    /// Yields thumbnails, chart, table, which is the order in which CreateDefaultEntity lists them.
    /// </summary>
    public static IEnumerable<string> DefaultOrderDashboardIdentifiers()
    {
      return CreateDefaultEntity().DashboardElements.Select(d => d.Identifier);
    }

    /// <summary>
    /// These flags hold no state of their own, so setting one changes the wrapped entity directly.
    /// </summary>
    public bool IsExcludedDataShown
    {
      get
      {
        return _entity.IsExcludedDataShown;
      }
      set
      {
        _entity.IsExcludedDataShown = value;
      }
    }

    public bool IsCurveMarkersShown
    {
      get
      {
        return _entity.IsCurveMarkersShown;
      }
      set
      {
        _entity.IsCurveMarkersShown = value;
      }
    }

    public bool IsSettingsVisible
    {
      get
      {
        return _entity.IsSettingsVisible;
      }
      set
      {
        _entity.IsSettingsVisible = value;
      }
    }

    /// <summary>
    /// Single throws InvalidOperationException when the entity has no element with this id or has
    /// more than one.
    /// </summary>
    public DashboardElementGuiStateModel ChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ChartDashboardElementId));

    public DashboardElementGuiStateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(TableDashboardElementId));

    public DashboardElementGuiStateModel ThumbnailDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ThumbnailsDashboardElementId));

    /// <summary>
    /// Each read creates a new list of new wrappers, so adding to or removing from the returned
    /// list leaves _entity.DashboardElements unchanged.
    /// </summary>
    public List<DashboardElementGuiStateModel> DashboardElementGuiStates =>
      _entity
        .DashboardElements
        .Select(e => new DashboardElementGuiStateModel(e))
        .ToList();
  }
}
