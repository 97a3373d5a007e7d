/*
 * Backs the epitope binning heat map view by building chart, table and dynamic axes over the heat
 * map's row and column axes and producing the chart layer that draws its cells. Rows are shown as
 * the first antibody on the left and columns as the second antibody on top. The injected
 * selection, update module and marker state are shared by the axes and the layer. The update
 * module triggers a menu refresh when heat map or table selection or curve markers change. Dispose
 * releases the dynamic axes and the injected chart settings view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Trigger = Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling.Trigger;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap
{
  public sealed class HeatMapViewModel : PropertyChangedNotifier, IHeatMapRenderingSettings, IDisposable
  {
    #region sonar

    private bool _disposed;

    #endregion

    /// <summary>
    /// Each read creates a new list holding a newly built chart layer with fresh color palettes, so
    /// callers get distinct layer instances on every access.
    /// </summary>
    [PublicAPI, UsedImplicitly, NotNull]
    public List<IDynamicChartLayer> Layers
    {
      get
      {
        return new List<IDynamicChartLayer>()
        {
          CreateHeatMapChartLayer(
            Updater,
            Selection,
            HeatMap.MetadataProvider,
            MetadataHeaderProvider)
        };
      }
    }

    private HeatMapChartAxis TopHeatMapAxis { get; }

    private HeatMapChartAxis LeftHeatMapAxis { get; }

    /// <summary>
    /// Exposes the same HeatMapChartAxis objects through the chart axis interface; ResetAxes relies
    /// on them being that concrete type.
    /// </summary>
    [CanBeNull]
    public IChartAxis TopAxis => TopHeatMapAxis;

    [CanBeNull]
    public IChartAxis LeftAxis => LeftHeatMapAxis;

    [NotNull]
    public ITableAxis TopTableAxis { get; }

    [NotNull]
    public ITableAxis LeftTableAxis { get; }

    [NotNull]
    public IDynamicAxis TopDynamicAxis { get; }

    [NotNull]
    public IDynamicAxis LeftDynamicAxis { get; }

    [NotNull]
    public ICommand SelectAllSelfVsSelfCommand { get; }

    [NotNull]
    public ChartSettingsViewModel ChartSettingsViewModel { get; }

    /// <summary>
    /// Read through from the chart settings; this class raises no change notification for it.
    /// </summary>
    [UsedImplicitly]
    public ChartDragMode DragMode => ChartSettingsViewModel.DragMode;

    [UsedImplicitly]
    public ChartZooming Zoom => ChartSettingsViewModel.Zooming;

    [NotNull]
    public ClipboardActions ClipboardActions { get; }

    /// <summary>
    /// Rebuilt from the clipboard actions on each read; the update dependency registered in the
    /// constructor raises a change for this property so the view fetches a new menu.
    /// </summary>
    [UsedImplicitly, NotNull, ItemNotNull]
    public IReadOnlyCollection<IMenuItemViewModel> MenuItems =>
      ChartMenuCreator.CreateContextMenu(ClipboardActions);

    [NotNull]
    private HeatMapModel HeatMap { get; }

    [NotNull]
    private IUpdateModule Updater { get; }

    [NotNull]
    private IHeatMapSelection Selection { get; }

    [NotNull]
    private IMarkersGuiState MarkersGuiState { get; }

    [NotNull]
    private IChartMenuCreator ChartMenuCreator { get; }

    [NotNull]
    private IInteractionMetadataProvider MetadataHeaderProvider { get; }

    #region RenderInformation

    /// <summary>
    /// These four flags all start as true in the constructor and can be set without raising change
    /// notification.
    /// </summary>
    public bool ShowSelection { get; set; }

    public bool ShowCellText { get; set; }

    public bool ShowCellMark { get; set; }

    public bool ShowSelectSelfVsSelf { get; set; }

    #endregion

    public HeatMapViewModel(
      [NotNull] ChartSettingsViewModel chartSettingsViewModel,
      [NotNull] HeatMapModel heatMap,
      [NotNull] IUpdateModule updater,
      [NotNull] IHeatMapSelection selection,
      [NotNull] IMarkersGuiState markersGuiState,
      [NotNull] IChartMenuCreator chartMenuCreator,
      [NotNull] ICurvePointSourceDisplayNames metadataHeaderNamesSource)
    {
      ChartSettingsViewModel = chartSettingsViewModel;
      HeatMap = heatMap;
      Updater = updater;
      Selection = selection;
      MarkersGuiState = markersGuiState;

      ShowSelection = true;
      ShowCellText = true;
      ShowCellMark = true;
      ShowSelectSelfVsSelf = true;

      MetadataHeaderProvider = new TableColumnNameMetadataProvider(
        HeatMap.MetadataProvider,
        metadataHeaderNamesSource);

      TopHeatMapAxis = new HeatMapChartAxis("Second antibody", HeatMap.ColumnAxis, updater);
      LeftHeatMapAxis = new HeatMapChartAxis("First antibody", HeatMap.RowAxis, updater);

      // Both table axes share the same caption and differ by the axis they wrap and the final
      // flag, which is true for the column (top) axis.
      TopTableAxis = new HeatMapTableAxis("Antibodies", HeatMap.ColumnAxis, selection, HeatMap.NameRetriever, true);
      LeftTableAxis = new HeatMapTableAxis("Antibodies", HeatMap.RowAxis, selection, HeatMap.NameRetriever, false);

      // Each dynamic axis receives all four chart and table axes; the last argument picks whether
      // it acts as the top or the left one.
      TopDynamicAxis = new EpitopeBinningHeatMapAxis(TopAxis, LeftAxis, TopTableAxis, LeftTableAxis, true);
      LeftDynamicAxis = new EpitopeBinningHeatMapAxis(TopAxis, LeftAxis, TopTableAxis, LeftTableAxis, false);

      ClipboardActions = new ClipboardActions();

      ChartMenuCreator = chartMenuCreator;

      // The two triggers both lead to a MenuItems change notification; an empty trigger list is
      // passed as the third argument.
      Updater.RegisterUpdateDependency(
        new[]
        {
          UpdateTriggers.HeatMapAndTableSelectionChanged,
          UpdateTriggers.EpitopeBinningCurveMarkersChanged
        },
        () =>
        {
          RaisePropertyChanged(() => MenuItems);
        },
        Enumerable.Empty<Trigger>());

      SelectAllSelfVsSelfCommand = new DelegateCommand(SelectAllSelfVsSelf);
    }

    private void SelectAllSelfVsSelf()
    {
      // With Shift or Control held the self-versus-self cells are added to the existing selection;
      // without either modifier the current selection is cleared first.
      if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ||
          Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
      {
        Selection.SelectAllSelfVsSelf();
      }
      else
      {
        Selection.SelectAllSelfVsSelfAndClearCurrentSelection();
      }
    }

    public void ResetAxes()
    {
      ((HeatMapChartAxis)TopAxis).ResetAxis();
      ((HeatMapChartAxis)LeftAxis).ResetAxis();
    }

    private EpitopeHeatMapChartLayer CreateHeatMapChartLayer(
      [NotNull] IUpdateModule updater,
      [NotNull] IHeatMapSelection selection,
      [NotNull] IInteractionMetadataProvider metadataProvider,
      [NotNull] IInteractionMetadataProvider metadataHeaderProvider)
    {
      // Maps each block response to its fill; NonBlocking and NoData share white, Uncertain is
      // light gray, and the two custom colors use alpha values of 200 and 150 out of 255, so they
      // are partly transparent.
      var blockingTypeColorPalette = new BlockingTypeColorPalette(new Dictionary<EpitopeBinningBlockResponse, Brush>()
        {
          {
            EpitopeBinningBlockResponse.Blocking,
            new SolidColorBrush(Color.FromArgb(200, 255, 101, 92))
          },
          {EpitopeBinningBlockResponse.NonBlocking, Brushes.White},
          {EpitopeBinningBlockResponse.NoData, Brushes.White},
          {EpitopeBinningBlockResponse.Uncertain, Brushes.LightGray},
          {
            EpitopeBinningBlockResponse.Displacement,
            new SolidColorBrush(Color.FromArgb(150, 250, 192, 0))
          },
        }
        );

      // Six brushes form the list, and white and light gray are passed as two separate arguments
      // outside it.
      var binColorPalette = new BinColorPalette(
        new[]
        {
          Brushes.Tomato,
          Brushes.Blue,
          Brushes.BurlyWood,
          Brushes.Yellow,
          Brushes.Cyan,
          Brushes.Green
        },
        Brushes.White,
        Brushes.LightGray);

      // Picks the palette from the Mode of the coloring parameters: Bin uses the bin palette and
      // BlockingCharacteristics uses the block-response palette.
      var aggregateColorPalette =
        new AggregateColorPalette<HeatMapColorByMode, HeatMapColorByParameters>(
          new Dictionary<HeatMapColorByMode, IColorPalette<HeatMapColorByParameters>>()
          {
            {HeatMapColorByMode.Bin, binColorPalette},
            {HeatMapColorByMode.BlockingCharacteristics, blockingTypeColorPalette}
          },
          _ => _.Mode);


      // The layer receives this view model itself as its final argument, the instance that
      // implements IHeatMapRenderingSettings.
      var chartLayer = new EpitopeHeatMapChartLayer(
        new HeatMapToCellData(HeatMap, HeatMap.NameRetriever, metadataProvider, metadataHeaderProvider),
        selection,
        aggregateColorPalette,
        MarkersGuiState,
        updater,
        this);

      return chartLayer;
    }

    /// <summary>
    /// A second call returns at once. The injected ChartSettingsViewModel is disposed here too, so
    /// its owner must not use it afterwards; the chart and table axes and ClipboardActions are not
    /// disposed by this method.
    /// </summary>
    public void Dispose()
    {
      if (_disposed)
      {
        return;
      }

      TopDynamicAxis.Dispose();
      LeftDynamicAxis.Dispose();
      ChartSettingsViewModel.Dispose();
      _disposed = true;
    }
  }
}
