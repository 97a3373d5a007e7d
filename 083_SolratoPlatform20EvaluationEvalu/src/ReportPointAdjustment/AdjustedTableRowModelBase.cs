/*
 * Holds the shared state and static helpers for rows of a report point adjustment table. The
 * static methods turn ReportPointModel collections into a row's choices: distinct curve names, the
 * ligand, positive and negative control lists that end with a "none" item, and the report point to
 * select. On the instance side, setting CurveSelectionList resets CurveSelection, and
 * SetupCurveSelectionEntity guesses a curve when a saved entity has none.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
  public abstract class AdjustedTableRowModelBase
  {
    private List<string> _curveSelectionList;

    public short Channel { get; set; }
    /// <summary>
    /// Assigning the list also resets CurveSelection to its last item, e.g. ["A","B","C"] selects
    /// "C", or to null for a null or empty list.
    /// </summary>
    public List<string> CurveSelectionList
    {
      get => _curveSelectionList;
      set
      {
        _curveSelectionList = value;

        if (_curveSelectionList != null && _curveSelectionList.Count > 0)
        {
          CurveSelection = _curveSelectionList.Last();
        }
        else
        {
          CurveSelection = null;
        }
      }
    }
    public string CurveSelection { get; set; }
    public FlowCellType FlowCell { get; set; }
    public string Ligand { get; set; }

    /// <summary>
    /// Duplicate curve names collapse to one, and the rest are ordered with NaturalSortComparer.
    /// </summary>
    public static List<string> GetAvailabeCurveNamesFromReportPoints(IEnumerable<ReportPointModel> rowReportPoints)
    {
      return rowReportPoints.Select(rp => rp.CurveName).Distinct().OrderBy(s => s, NaturalSortComparer.Default).ToList();
    }

    /// <summary>
    /// Each report point becomes one ListItemControlType built from its control type, solution,
    /// concentration and report point type plus the grouping flag; Distinct then uses that type's
    /// own equality to drop repeats, keeping first-seen order.
    /// </summary>
    public static List<ListItemControlType> GetListItemsFromReportPoints(IEnumerable<ReportPointModel> reportPoints, bool groupByConcentration)
    {
      return reportPoints.Select(r => new ListItemControlType(r.ControlType, r.Solution, r.Concentration, r.ReportPointType, groupByConcentration))
        .Distinct().ToList();
    }

    /// <summary>
    /// Only the first report point's ligand is read; an empty sequence yields an empty string.
    /// </summary>
    public static string GetLigandFromReportPoints(IEnumerable<ReportPointModel> rowReportPoints)
    {
      ReportPointModel reportPoint = rowReportPoints.FirstOrDefault();
      if (reportPoint != null)
      {
        return reportPoint.Ligand;
      }

      return "";
    }

    /// <summary>
    /// The matching items are sorted by their ToString text before the "none" item is appended, so
    /// "none" always ends the list, even when no positive control matches.
    /// </summary>
    public static List<ListItemControlType> CreatePosControlsList(AdjustedTableRowControlArguments controlArguments, string reportPoint)
    {
      List<ListItemControlType> listOfPosControls = GetListItemsFromReportPoints(
        GetPositiveControlReportPoints(controlArguments.ControlReportPoints, controlArguments.FlowChannel,
          controlArguments.FlowCell, reportPoint), controlArguments.GroupByConcentration).OrderBy(s => s.ToString(), NaturalSortComparer.Default).ToList();

      listOfPosControls.Add(ListItemControlType.CreateControlTypeNone());

      return listOfPosControls;
    }

    public static IReadOnlyCollection<ReportPointModel> GetPositiveControlReportPoints(IEnumerable<ReportPointModel> reportPoints, short flowChannel,
      FlowCellType flowCell, string reportPoint)
    {
      return reportPoints.Where(r => r.ControlType == ReportPointControlType.PositiveControl &&
         r.FlowChannel == flowChannel &&
          r.FlowCell == flowCell &&
          r.ReportPointType.Equals(reportPoint)).ToList();
    }

    /// <summary>
    /// Ignores entries whose ReportPoint is null or empty and returns the natural-sort first of the
    /// rest; if none are left it returns a newly created "none" item rather than null.
    /// </summary>
    public static ListItemControlType GetDefaultSelectedPositiveControl(List<ListItemControlType> listOfPosControls)
    {
      var singleControls = listOfPosControls.Where(r => !string.IsNullOrEmpty(r.ReportPoint)).ToList();

      if (!singleControls.Any())
      {
        return ListItemControlType.CreateControlTypeNone();
      }
      var orderedControls = singleControls.OrderBy(s => s.ReportPoint, NaturalSortComparer.Default);
      return orderedControls.FirstOrDefault();
    }

    /// <summary>
    /// Order of the result: negative controls of this channel and flow cell, sorted; then Conc0
    /// sample points in their original order, not merged into that sort; then "none".
    /// </summary>
    public static List<ListItemControlType> CreateNegControlsList(IEnumerable<ReportPointModel> controlReportPoints, IEnumerable<ReportPointModel> sampleReportPoints,
      short flowChannel, FlowCellType flowCell, bool groupByConcentration)
    {
      var negControls = GetListItemsFromReportPoints(
          controlReportPoints.Where(r => r.FlowChannel == flowChannel &&
              r.FlowCell == flowCell &&
                r.ControlType == ReportPointControlType.NegativeControl), groupByConcentration)
        .OrderBy(s => s.ToString(), NaturalSortComparer.Default).ToList();
      negControls.AddRange(GetListItemsFromReportPoints(
        sampleReportPoints.Where(r => r.FlowChannel == flowChannel &&
           r.FlowCell == flowCell &&
             r.ControlType == ReportPointControlType.Conc0), groupByConcentration));
      negControls.Add(ListItemControlType.CreateControlTypeNone());
      return negControls;
    }

    /// <summary>
    /// Returns a guessed curve only when no selection was saved and CurveSelectionList has entries;
    /// in every other case, including a saved selection, the result is null.
    /// </summary>
    protected string SetupCurveSelectionEntity(string entityCurveSelection)
    {
      // Backward compitability for MT saved analysis file(s) (do not save curve selection)
      if (entityCurveSelection == null && CurveSelectionList != null && CurveSelectionList.Count > 0)
      {
        // Make best guess about previousely selected curve selection
        var cureveSelection2Mins =
          CurveSelectionList.Where(c => c.Contains("Sensorgram") && c.Contains("2-1")).ToList();

        // Pick first or just the first from the list
        if (cureveSelection2Mins.Count > 0)
        {
          return cureveSelection2Mins[0];
        }
        return CurveSelectionList[0];
      }

      return null;
    }

    /// <summary>
    /// With createNew the choice prefers reportPointToPrio, then the first binding-late point, then
    /// the first available name; otherwise the selection saved in entity is kept when found. entity
    /// is only read in the preset branch, so it may be null when createNew is true.
    /// </summary>
    public static ReportPointsAndSelected ChooseSelectedReportPoint(bool createNew, string reportPointToPrio,
      IReadOnlyCollection<ReportPointModel> reportPoints, AdjustmentForControlTableRowEntity entity)
    {
      if (reportPoints == null)
      {
        return new ReportPointsAndSelected(new List<string>(), null);
      }

      List<string> availableReportPoints;
      string selectedReportPoint;

      if (createNew)
      {
        availableReportPoints = AdjustedModelBase.FindAvailableReportPoints(false,
          reportPoints.ToList(), reportPointToPrio);

        if (availableReportPoints.Count == 0)
        {
          return new ReportPointsAndSelected(availableReportPoints, null);
        }
        if (availableReportPoints.Contains(reportPointToPrio))
        {
          selectedReportPoint = reportPointToPrio;
        }
        else
        {
          // This search runs over the keys of all given report points, not just the available
          // list; a null key falls back to the first available name.
          ReportPointDataModelKey key = AdjustedModelBase.FindFirstBindingLateReportPoint(
            reportPoints.Select(r => r.OriginalReportPointDataModel.ReportPointDataModelKey).ToList());

          selectedReportPoint = key?.Name ?? availableReportPoints.FirstOrDefault();
        }
      }
      else // Preset 
      {
        var reportPointsWithoutBaseline = AdjustedModelBase.FindAvailableReportPoints(false,
          reportPoints.ToList(), reportPointToPrio);

        // The saved selection is first looked up in the list built with false, which is also the
        // list offered in every preset case.
        if (reportPointsWithoutBaseline != null && reportPointsWithoutBaseline.Contains(entity.SelectedReportPoint))
        {
          availableReportPoints = reportPointsWithoutBaseline;
          selectedReportPoint = entity.SelectedReportPoint;
        }
        else
        {
          var reportPointsWithBaseline = AdjustedModelBase.FindAvailableReportPoints(true,
            reportPoints.ToList(), reportPointToPrio);

          // If the saved name appears only in the list built with true, it is still selected while
          // the offered list stays the one built with false.
          if (reportPointsWithoutBaseline != null && reportPointsWithBaseline.Contains(entity.SelectedReportPoint))
          {
            availableReportPoints = reportPointsWithoutBaseline;
            selectedReportPoint = entity.SelectedReportPoint;
          }
          else
          {
            availableReportPoints = reportPointsWithoutBaseline;
            selectedReportPoint = availableReportPoints?.FirstOrDefault();
          }
        }
      }

      return new ReportPointsAndSelected(availableReportPoints, selectedReportPoint);
    }
  }
}
