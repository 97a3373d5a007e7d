/*
 * Places cycle event markers on a sensorgram chart. Apply replaces the chart's marker list, using
 * an empty list when the settings model hides cycle events. Otherwise, events from the curves are
 * grouped by event time, and each group becomes one purple marker. Curves excluded by the marker
 * provider contribute only while excluded data is shown, and service mode changes how each event
 * is formatted. A marker's text is its single line or "Multiple events", and its tooltip lists at
 * most MaxRows lines.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Instrument.CycleEventFormatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
  public sealed class SensorgramCycleEvents : ISensorgramCurveAdorner
  {
    /// <summary>
    /// Tooltip line cap: with 25 distinct lines, the first 19 are kept and a final "..." line makes
    /// 20, so the text becomes "Multiple events".
    /// </summary>
    private const int MaxRows = 20;

    private readonly SensorgramChartSettingsModel _model;
    private readonly IMarkerProvider _markerProvider;
    private readonly IShowHideMarkersCallback _showHideMarkersCallback;
    private readonly IServiceModeManager _serviceModeManager;

    private static readonly SolidColorBrush CycleEventColor = ChartColors.GetBrushFromColor(ChartColor.Purple);

    private class CycleEventMarker : PropertyChangedNotifier, IChartEvent
    {
      public string Text { get; }

      public double Position { get; }

      public Brush Color => CycleEventColor;

      public string Tooltip { get; }

      public CycleEventMarker(string text, double position, string tooltip)
      {
        Text = text;
        Position = position;
        Tooltip = tooltip;
      }
    }

    public SensorgramCycleEvents(SensorgramChartSettingsModel model, IMarkerProvider markerProvider, IShowHideMarkersCallback showHideMarkersCallback, IServiceModeManager serviceModeManager)
    {
      _model = model;
      _markerProvider = markerProvider;
      _showHideMarkersCallback = showHideMarkersCallback;
      _serviceModeManager = serviceModeManager;
    }

    void ISensorgramCurveAdorner.Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves)
    {
      Apply(chart, curves);
    }

    public void Apply(ICycleEventMarkersViewModel chart, IEnumerable<ICurveModel> curves)
    {
      // A new list is assigned on every call, and ToList runs the lazy query at once, so markers
      // reflect the curves and service mode at this call.
      chart.CycleEventMarkers = _model.IsCycleEventsShown
        ? CreateCycleEventMarkers(curves).ToList()
        : new List<IChartEvent>();
    }

    private IEnumerable<IChartEvent> CreateCycleEventMarkers(IEnumerable<ICurveModel> curves)
    {
      // Groups use the integer EventTime, while the marker is placed at the first event's
      // EventTimeInSeconds.
      IEnumerable<IGrouping<int, CycleEventModel>> cycleEventsPerTime =
        curves.Where(c => !_markerProvider.Excluded(c) || _showHideMarkersCallback.IsExcludedDataShown)
          .SelectMany(c => c.CycleEvents.Values)
          .GroupBy(e => e.EventTime);

      foreach (IGrouping<int, CycleEventModel> cycleEvents in cycleEventsPerTime)
      {
        yield return CreateCycleEventMarker(cycleEvents.ToList(), _serviceModeManager.IsServiceMode);
      }
    }

    private static IChartEvent CreateCycleEventMarker(IReadOnlyCollection<CycleEventModel> cycleEvents, bool isServiceMode)
    {
      // Events formatted to identical strings collapse into one line, so several curves sharing an
      // event at the same time still get a single-event label.
      List<string> lines = cycleEvents
        .Select(e => CycleEventFormatter.Format(e, isServiceMode))
        .Distinct(StringComparer.Ordinal)
        .ToList();

      if (lines.Count > MaxRows)
      {
        lines = lines.Take(MaxRows - 1).Append("...").ToList();
      }

      string text = lines.Count == 1 ? lines[0] : "Multiple events";
      string tooltip = string.Join("\n", lines);

      return new CycleEventMarker(text, cycleEvents.First().EventTimeInSeconds, tooltip);
    }
  }
}
