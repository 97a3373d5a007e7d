/*
 * Applies removed-range edits to the sample curves of series whose acceptance state still allows
 * editing, and writes an audit-trail and log entry for each change. Remove gathers target curves
 * through GetMatchingModels, discards the current fits of the affected series and adds one range
 * per curve. Restore clears ranges, and UpdateRemoveRangeAroundInject pushes the inject flag down
 * to the curves. MatchCycle, MatchChannel and RemoveRangeAroundInject read and write the wrapped
 * ChartRangesEntity directly, so changes land in that entity, while IsActive lives only on this
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
  public class SampleChartRangesModel
  {
    #region Members

    private readonly ILogger _logger;
    private IEvaluationItemAuditTrailLogger _evaluationItemAuditTrailLogger;

    #endregion

    #region Constructors

    /// <summary>
    /// The entity is required and a null one throws ArgumentNullException; the audit-trail logger
    /// is stored as given without a check.
    /// </summary>
    public SampleChartRangesModel(ChartRangesEntity entity, IEvaluationItemAuditTrailLogger logger)
    {
      Entity = entity ?? throw new ArgumentNullException("entity");
      _logger = LogManager.Instance.GetLogger(GetType());
      _evaluationItemAuditTrailLogger = logger;
    }

    #endregion

    #region Properties

    private ChartRangesEntity Entity { get; }
    public bool IsActive { get; set; }
    public bool MatchCycle { get { return Entity.MatchCycle; } set { Entity.MatchCycle = value; } }
    public bool MatchChannel { get { return Entity.MatchChannel; } set { Entity.MatchChannel = value; } }
    public bool RemoveRangeAroundInject { get { return Entity.RemoveRangeAroundInject; } set { Entity.RemoveRangeAroundInject = value; } }

    #endregion

    #region Methods

    /// <summary>
    /// Only RemoveRangeAroundInject is set to true; MatchCycle and MatchChannel keep the entity's
    /// own defaults.
    /// </summary>
    public static ChartRangesEntity CreateDefaultEntity()
    {
      return new ChartRangesEntity() { RemoveRangeAroundInject = true };
    }

    /// <summary>
    /// Returns only the series that received at least one curve, since MatchingSeriesAndCurves
    /// records a series only together with a curve. Endpoints are narrowed to float and tied to
    /// each curve's X alignment. Fits are discarded for every returned series before any range is
    /// added.
    /// </summary>
    public IEnumerable<SeriesModel> Remove(IEnumerable<SeriesModel> selectedSeriesModels, SeriesModel lastSelectedSeriesModel,
                                           IEnumerable<KinCurveModel> selectedCurves, double endpoint1, double endpoint2,
                                           bool includeMatchingCyclesAndChannels)
    {
      var matchingModels = GetMatchingModels(selectedSeriesModels, lastSelectedSeriesModel, selectedCurves.ToList(), includeMatchingCyclesAndChannels);
      foreach (var series in matchingModels.SeriesModels)
      {
        series.DiscardCurrentFits();
      }

      foreach (var curve in matchingModels.CurveModels)
      {
        curve.RemovedRanges.Add(new RangeModel((float) endpoint1, (float) endpoint2, curve.KinCurveAlignment.XAlignment));
        LogRangeRemoved(curve);
      }

      return matchingModels.SeriesModels;
    }

    /// <summary>
    /// A series is touched only when at least one included sample curve differs from the current
    /// flag; then its fits are dropped and every included curve is set. The audit entry is written
    /// once for the whole call, and only if some curve was updated.
    /// </summary>
    public void UpdateRemoveRangeAroundInject(IEnumerable<SeriesModel> seriesModels)
    {
      var selectedEditableSeriesModels = GetSelectedEditableSeriesModels(seriesModels);
      var anyChanged = false;
      foreach (var series in selectedEditableSeriesModels)
      {
        if (series.AllIncludedSampleCurves.Any(c => c.RemoveRangeAroundInject != RemoveRangeAroundInject))
        {
          series.DiscardCurrentFits();

          foreach (var curve in series.AllIncludedSampleCurves)
          {
            curve.RemoveRangeAroundInject = RemoveRangeAroundInject;
            anyChanged = true;
          }
        }
      }

      if (anyChanged)
        LogRemoveRangeAroundInjectChanged(RemoveRangeAroundInject);
    }

    /// <summary>
    /// Fits are discarded for every editable series even when none of its curves had ranges, and
    /// all editable series are returned. Only non-empty range lists are cleared and logged, so the
    /// audit trail gets one entry per curve actually changed.
    /// </summary>
    public IEnumerable<SeriesModel> Restore(IEnumerable<SeriesModel> selectedSeriesModels)
    {
      var selectedEditableSeriesModels = GetSelectedEditableSeriesModels(selectedSeriesModels);
      foreach (var series in selectedEditableSeriesModels)
      {
        series.DiscardCurrentFits();
        foreach (var curve in series.SampleCurves)
        {
          if (!curve.RemovedRanges.IsEmpty)
          {
            curve.RemovedRanges.Clear();
            LogRemovedRangeCleared(curve);
          }
        }
      }
      return selectedEditableSeriesModels;
    }

    /// <summary>
    /// Non-editable series contribute nothing, and this includes a non-editable last-selected
    /// series. The run/cycle pairs and flow channels of the selected curves are gathered once into
    /// hash sets, which are then used for lookups across all series.
    /// </summary>
    private MatchingSeriesAndCurves GetMatchingModels(IEnumerable<SeriesModel> selectedSeriesModels, SeriesModel lastSelectedSeriesModel,
                                                      IReadOnlyCollection<KinCurveModel> selectedCurves, bool includeMatchingCyclesAndChannels)
    {
      var matchingSeriesAndCurves = new MatchingSeriesAndCurves();

      var selectedEditableSeriesModels = GetSelectedEditableSeriesModels(selectedSeriesModels);

      var selectedRunsAndCycles = new HashSet<RunNumberAndCycleNumber>(selectedCurves.Select(c => new RunNumberAndCycleNumber(c)).Distinct());
      var selectedChannels = new HashSet<short>(selectedCurves.Select(c => c.CurveOrigin.FlowChannel).Distinct());
      foreach (var seriesModel in selectedEditableSeriesModels)
      {
        AddLastSelected(matchingSeriesAndCurves, lastSelectedSeriesModel, selectedCurves, seriesModel);
        if (includeMatchingCyclesAndChannels)
          AddMatchingCyclesAndChannels(matchingSeriesAndCurves, selectedRunsAndCycles, selectedChannels, seriesModel);
      }
      return matchingSeriesAndCurves;
    }

    /// <summary>
    /// The selected curves are attached to the last-selected series as a whole, without checking
    /// which series each curve belongs to.
    /// </summary>
    private static void AddLastSelected(MatchingSeriesAndCurves matchingSeriesAndCurves, SeriesModel lastSelectedSeriesModel,
                                        IEnumerable<KinCurveModel> selectedCurves,
                                        SeriesModel seriesModel)
    {
      if (seriesModel != lastSelectedSeriesModel) return;
      foreach (var curveModel in selectedCurves)
        matchingSeriesAndCurves.Add(seriesModel, curveModel);
    }

    private void AddMatchingCyclesAndChannels(MatchingSeriesAndCurves matchingSeriesAndCurves, ICollection<RunNumberAndCycleNumber> selectedRunsAndCycles,
                                              ICollection<short> selectedChannels, SeriesModel seriesModel)
    {
      foreach (var curveModel in GetMatchingModels(selectedRunsAndCycles, selectedChannels, seriesModel))
        matchingSeriesAndCurves.Add(seriesModel, curveModel);
    }

    private static List<SeriesModel> GetSelectedEditableSeriesModels(IEnumerable<SeriesModel> selectedSeriesModels)
    {
      return selectedSeriesModels.Where(series => AcceptanceStateHelper.IsSeriesEditable(series.AcceptanceState)).ToList();
    }

    /// <summary>
    /// A sample curve matches when MatchCycle is on and its run/cycle pair was selected, or when
    /// MatchChannel is on and its flow channel was selected. Example: with MatchCycle off,
    /// MatchChannel on and selected curves on channels 1 and 2, every sample curve in the series on
    /// channel 1 or 2 matches. With both flags off, nothing matches.
    /// </summary>
    private IEnumerable<KinCurveModel> GetMatchingModels(ICollection<RunNumberAndCycleNumber> selectedRunsAndCycles,
                                                         ICollection<short> selectedChannels, SeriesModel seriesModel)
    {
      return seriesModel.SampleCurves.Select(curveModel => new
                                                           {
                                                             curveModel,
                                                             isCycleMatching =
                                                               MatchCycle && selectedRunsAndCycles.Contains(new RunNumberAndCycleNumber(curveModel))
                                                           })
                        .Select(a => new {a, isChannelMatching = MatchChannel && selectedChannels.Contains(a.curveModel.CurveOrigin.FlowChannel)})
                        .Where(a => a.a.isCycleMatching || a.isChannelMatching).Select(a => a.a.curveModel);
    }

    /// <summary>
    /// True when no editable series is selected, or when none of their sample curves holds a
    /// removed range.
    /// </summary>
    public static bool IsRangesEmpty(IEnumerable<SeriesModel> selectedSeriesModels)
    {
      var selectedEditableSeriesModels = GetSelectedEditableSeriesModels(selectedSeriesModels);
      if (selectedEditableSeriesModels.Any())
        return selectedEditableSeriesModels.SelectMany(s => s.SampleCurves).All(c => c.RemovedRanges.IsEmpty);
      return true;
    }

    private void LogRangeRemoved(ICurveModel curve)
    {
      RemoveRangesLogger.LogRangeRemoved(curve, _evaluationItemAuditTrailLogger, _logger);
    }

    private void LogRemovedRangeCleared(ICurveModel curve)
    {
      RemoveRangesLogger.LogRemovedRangeCleared(curve, _evaluationItemAuditTrailLogger, _logger);
    }

    private void LogRemoveRangeAroundInjectChanged(bool removeRangeAroundInject)
    {
      RemoveRangesLogger.LogRemoveRangeAroundInjectChanged(removeRangeAroundInject, _evaluationItemAuditTrailLogger, _logger);
    }

    #endregion
  }
}
