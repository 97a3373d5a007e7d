/*
 * Builds the child view models behind the heat map settings panel and connects them to the update
 * module and the curve marker model. The constructor creates every child except the clipboard view
 * model, which stays null until ConnectClipboardActions is called. It also registers two update
 * dependencies and subscribes to marker and exclude events. Each event handler fires an update
 * trigger and then tells MarkerAssignmentViewModel to refresh its states. Dispose releases the
 * children it created, but only on the first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Trigger = Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling.Trigger;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
  public sealed class HeatMapSettingsViewModel : PropertyChangedNotifier, IColorByAllCurvesProvider, IDisposable
  {
    public HeatMapSettingsViewModel(
      ISelectionModel selectionModel,
      HeatMapSettingsModel settingsModel,
      IGxPFeature modelGxPFeature,
      IHeatMapSelection selection,
      CurveMarkerAssignmentModel curveMarkerAssignmentModel,
      IShowHideMarkersCallback showHideMarkersCallback,
      IUpdateModule updater,
      TableColumnInteractionMetadataModel tableColumns)
    {
      // A single chart settings model is built from the default entity and handed to both
      // ColorByViewModel and ChartSettingsViewModel, so both wrap the same instance.
      var chartSettings = new ChartSettingsModel(ChartSettingsModel.CreateDefaultEntity());
      // Passing this as the curve provider means color-by asks CreateAllColorByCurvesList for its
      // curves, which yields an empty list.
      ColorByViewModel = ColorByViewModel.Create(chartSettings, this, modelGxPFeature);
      ChartSettingsViewModel = new ChartSettingsViewModel(chartSettings, selectionModel, modelGxPFeature) { DragMode = ChartDragMode.Zoom };
      HeatMapSortingViewModel = new HeatMapSortingSettingsViewModel(settingsModel, modelGxPFeature);
      HeatMapSelectionViewModel = new HeatMapSelectionSettingsViewModel(settingsModel, selection);

      MarkerAssignmentViewModel = new MarkerAssignmentViewModel(curveMarkerAssignmentModel, showHideMarkersCallback, modelGxPFeature, Visibility.Visible, Visibility.Collapsed);

      MetadataSettingsViewModel = new HeatMapMetadataChoiceViewModel(tableColumns, modelGxPFeature);

      // When TableColumnSelectionChanged fires, the available metadata choices are recomputed,
      // with HeatMapSelectedMetadataSourceChanged passed as the dependency's follow-up trigger.
      updater.RegisterUpdateDependency(new[] { UpdateTriggers.TableColumnSelectionChanged }, MetadataSettingsViewModel.UpdateChoicesAvailable, new[] { UpdateTriggers.HeatMapSelectedMetadataSourceChanged });

      // These fields must be set before the event subscriptions below, because both handlers read
      // them.
      _updater = updater;
      _selection = selection;

      curveMarkerAssignmentModel.MarkersUpdated += HandleMarkersUpdated;
      curveMarkerAssignmentModel.ExcludeUpdated += HandleExcludeUpdated;
      // Selection changes refresh marker assignment, and this dependency declares no follow-up
      // triggers.
      _updater.RegisterUpdateDependency(new[] { UpdateTriggers.HeatMapAndTableSelectionChanged }, MarkerAssignmentViewModel.UpdateSelectionChanged, Enumerable.Empty<Trigger>());
    }

    public bool IsExpanded { get; set; }

    public int SelectedSettingTab { get; set; }

    public HeatMapSortingSettingsViewModel HeatMapSortingViewModel { get; }

    public HeatMapSelectionSettingsViewModel HeatMapSelectionViewModel { get; }

    public MarkerAssignmentViewModel MarkerAssignmentViewModel { get; }

    public HeatMapMetadataChoiceViewModel MetadataSettingsViewModel { get; }

    public ColorByViewModel ColorByViewModel { get; }

    public ChartSettingsViewModel ChartSettingsViewModel { get; }

    /// <summary>
    /// Null until ConnectClipboardActions runs, so bindings must tolerate a missing clipboard view
    /// model at first.
    /// </summary>
    public ChartClipboardViewModel ChartClipboardViewModel { get; private set; }

    private readonly IUpdateModule _updater;

    private readonly IHeatMapSelection _selection;

    /// <summary>
    /// Set at the end of Dispose so a second call does nothing.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Always returns a new, empty list, so color-by gets no curves from this provider.
    /// </summary>
    public List<ICurveModel> CreateAllColorByCurvesList()
    {
      return new List<ICurveModel>();
    }

    /// <summary>
    /// The update trigger fires before the marker states are refreshed.
    /// </summary>
    private void HandleMarkersUpdated(object sender, CurveMarkerUpdateEventArgs e)
    {
      _updater.Trigger(UpdateTriggers.EpitopeBinningCurveMarkersChanged);
      MarkerAssignmentViewModel.UpdateMarkerStates();
    }

    private void HandleExcludeUpdated(object sender, CurveMarkerUpdateEventArgs e)
    {
      // An applied exclusion clears the whole heat map selection before the trigger fires. A
      // non-applied one leaves the selection as it is.
      if (e.Applied)
      {
        _selection.DeselectAll();
      }

      // e.Applied picks which trigger fires. For example, Applied true gives
      // EpitopeBinningCurveExcluded and false gives EpitopeBinningCurveExcludedNotApplied.
      _updater.Trigger(e.Applied ? UpdateTriggers.EpitopeBinningCurveExcluded : UpdateTriggers.EpitopeBinningCurveExcludedNotApplied);
      MarkerAssignmentViewModel.UpdateExcludeStates();
    }

    public void UpdateShowMarkers()
    {
      MarkerAssignmentViewModel.CurveMarkersUpdated();
    }

    public void RecreateMarkersList()
    {
      MarkerAssignmentViewModel.RecreateMarkersList();
    }

    public void ConnectClipboardActions(ClipboardActions clipboardActions)
    {
      // Each call replaces any earlier clipboard view model with one built from the given actions.
      ChartClipboardViewModel = new ChartClipboardViewModel(clipboardActions);
    }

    public void Dispose()
    {
      if (_disposed)
      {
        return;
      }

      // Only the children built in the constructor are disposed here. The order is sorting,
      // selection and markers, then color-by and chart settings.
      HeatMapSortingViewModel.Dispose();
      HeatMapSelectionViewModel.Dispose();
      MarkerAssignmentViewModel.Dispose();

      ColorByViewModel.Dispose();
      ChartSettingsViewModel.Dispose();

      _disposed = true;
    }
  }
}
