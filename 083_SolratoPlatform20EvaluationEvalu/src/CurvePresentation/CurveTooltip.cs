/*
 * Assembles multi-line curve tooltips and descriptions through a TooltipBuilder. Each public entry
 * point creates a fresh builder and appends the curve identity lines. It then appends one group
 * per injection, taken from the injected data provider. Tooltips alone go on to add marker names
 * and an exclusion note. The helpers write into the given builder in call order, so reordering the
 * calls reorders the text.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Linq;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation
{
  public class CurveTooltip : ICurveTooltip
  {
    private readonly ICurveTooltipInjectionDataProvider _curveTooltipInjectionDataProvider;

    public CurveTooltip(ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
    {       
        _curveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
    }
        
    public string CreateTooltip(ICurveModel curve)
    {
      var tb = new TooltipBuilder();
      CurveInformation(tb, curve);

      AddInjectionData(tb,curve);
      // Only tooltips end with marker and exclusion lines; CreateCurveDescription leaves them out.
      AddMarkersAndExclude(tb, curve);
      return tb.Build();
    }

    public string CreateCurveDescription(ICurveModel curveModel)
    {
      var tb = new TooltipBuilder();
      CurveInformation(tb, curveModel);
      AddInjectionData(tb, curveModel);
      return tb.Build();
    }

    /// <summary>
    /// Create general curve infomation and append it to tooltip
    /// </summary>
    public static void CurveInformation(TooltipBuilder tb, ICurveModel curveModel)
    {
      // The run number is shown only for multi-run origins; the channel, cycle, type and flow cell
      // lines always appear.
      if (!curveModel.CurveOrigin.IsSingleRun)
      {
        tb.LineWithTitle("Run\t", curveModel.RunNumberAsString);
      }
      tb.LineWithTitle("Channel\t", curveModel.FlowChannelAsString.ToString(CultureInfo.CurrentCulture));
      tb.LineWithTitle("Cycle\t", curveModel.CurveOrigin.CycleNumber.ToString(CultureInfo.CurrentCulture));
      tb.LineWithTitle("Type\t", curveModel.CurveOrigin.SensorgramType.ToDisplayName());
      tb.LineWithTitle("Flow cell\t", curveModel.CurveOrigin.FlowCell.ToDisplayName());
    }

    /// <summary>
    /// Create injection data and append it to tooltip
    /// </summary>
    public void AddInjectionData(TooltipBuilder tb, ICurveModel curve)
    {
      var injectionTooltipDataList = _curveTooltipInjectionDataProvider.CreateTooltipDataForInjections(curve);
      foreach (var injectionToolTipData in injectionTooltipDataList)
      {
        // GroupHeader puts a blank line above each header unless it is the builder's first output,
        // which keeps injection groups visually apart.
        tb.GroupHeader($@"{injectionToolTipData.AssignableInjectionType.ToDisplayString()} inject: {injectionToolTipData.InjectionName}");
        DataItemInfo(tb, injectionToolTipData);
      }
    }

    /// <summary>
    /// Create and append an injection data information to tooltip builder.
    /// </summary>
    public static void DataItemInfo(TooltipBuilder tb, InjectionToolTipData injectionToolTipData)
    {
      // Items are written one indent level deeper, and the level is restored afterwards so that
      // later lines start at the outer level.
      tb.Indent();
      foreach (var injectionInfo in injectionToolTipData.DataItems)
      {
        if (injectionInfo.HasName)
        {
          tb.LineWithTitle( injectionInfo.Name, injectionInfo.Value);
        }
        else
        {
          // An item without a name is written as a bare value line.
          tb.Line(injectionInfo.Value);
        }
      }
      tb.ReverseIndent();
    }
    
    /// <summary>
    /// Create, and append markers and exclude comments to tooltip builder.
    /// </summary>
    public static void AddMarkersAndExclude(TooltipBuilder tb, ICurveModel curve)
    {
      // Marker names come first, then 'Excluded' when the curve is marked as excluded.
      var list = curve.Markers.AssignedCurveMarkerNames().Concat(Excludes(curve)).ToList();
      // When there is nothing to list, not even the separating empty line is added.
      if (!list.Any())
      {
        return;
      }
      tb.EmptyLine();
      tb.ListToLines(list);
    }

    private static IEnumerable<string> Excludes(ICurveModel curve)
    {
      // Yields at most one entry.
      if (curve.Markers.Excluded)
      {
        yield return "Excluded";
      }
    }
  }
}
