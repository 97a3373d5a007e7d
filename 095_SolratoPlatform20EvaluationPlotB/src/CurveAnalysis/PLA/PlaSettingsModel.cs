/*
 * Holds the settings for one PLA curve group: the y-axis limits and the result models built for
 * that group. Limits are stored on the entity as a percentage of the group's min–max range and
 * converted to absolute values on demand. Any change to a limit pushes the new range to every
 * result model and then asks the callback to refresh the tables. `Update` rebuilds the persisted
 * result list. When limits are unset, it derives default limits from the median of the curves' own
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
  public class PlaSettingsModel : CurveAnalysisGroupModelBase
  {
    private readonly IUpdateCurveAnalysisTablesCallback _updateTablesCallback;

    public PlaSettingsModel(PlaSettingsModelEntity entity, List<CurveAnalysisResultModelBase> resultModels, RelativePotencyType relativePotencyType,
      ICurveGroupModel curveGroupModel, IUpdateCurveAnalysisTablesCallback updateTablesCallback, CurveAnalysisMissingData missingData)
      : base(relativePotencyType, curveGroupModel, missingData, resultModels)
    {
      Entity = entity;
      ConvertOldAbsoluteEntityLimitsToPrecent();
      _updateTablesCallback = updateTablesCallback;
    }

    public PlaSettingsModelEntity Entity { get; }

    public override string Name => Entity.Name;
    /// <summary>
    /// The new lower bound must lie strictly below the current upper bound, unless the upper bound
    /// is NaN. A rejected value leaves the entity unchanged and returns false. The other three
    /// validating setters follow the same rule.
    /// </summary>
    public override bool ValidateAndSetAbsoluteLowerLimit(double value)
    {
      if (value < AbsoluteUpperLimit || Double.IsNaN(AbsoluteUpperLimit))
      {
        AbsoluteLowerLimit = value;
        return true;
      }
      return false;
    }

    public override double AbsoluteLowerLimit
    {
      get { return ConvertFromPercentToAbsolute(Entity.LowerLimit); }
      protected set
      {
        Entity.LowerLimit = ConvertFromAbsoluteToPercent(value);
        UpdateLimits();
      }
    }

    public override bool ValidateAndSetAbsoluteUpperLimit(double value)
    {
      if (AbsoluteLowerLimit < value || Double.IsNaN(AbsoluteLowerLimit))
      {
        AbsoluteUpperLimit = value;
        return true;
      }
      return false;
    }

    public override double AbsoluteUpperLimit
    {
      get { return ConvertFromPercentToAbsolute(Entity.UpperLimit); }
      protected set
      {
        Entity.UpperLimit = ConvertFromAbsoluteToPercent(value);
        UpdateLimits();
      }
    }

    /// <summary>
    /// Each result model recomputes its results with the new absolute range before the tables are
    /// refreshed, so the tables show the updated values.
    /// </summary>
    internal void UpdateLimits()
    {
      var limits = new LimitRange(AbsoluteLowerLimit, AbsoluteUpperLimit);
      ResultModels.ForEach(r => r.UpdateLimits(limits, NormalizationMode));
      _updateTablesCallback.UpdateTables();
    }

    /// <summary>
    /// Unlike `UpdateLimits`, this only assigns the range to the curves. It neither recomputes
    /// results nor refreshes the tables.
    /// </summary>
    internal void SetLimits()
    {
      var limits = new LimitRange(AbsoluteLowerLimit, AbsoluteUpperLimit);
      ResultModels.ForEach(r => r.SetLimits(limits));
    }

    public override bool ValidateAndSetLowerLimit(double value)
    {
      if (value < UpperLimit || Double.IsNaN(UpperLimit))
      {
        LowerLimit = value;
        return true;
      }
      return false;
    }

    public override double LowerLimit
    {
      get { return Entity.LowerLimit; }
      protected set
      {
        Entity.LowerLimit = value;
        UpdateLimits();
      }
    }

    public override bool ValidateAndSetUpperLimit(double value)
    {
      if (value > LowerLimit || Double.IsNaN(LowerLimit))
      {
        UpperLimit = value;
        return true;
      }
      return false;
    }

    public override double UpperLimit
    {
      get { return Entity.UpperLimit; }
      protected set
      {
        Entity.UpperLimit = value;
        UpdateLimits();
      }
    }

    private LimitRange CalculateDefaultLimits()
    {
      return CalculateMedianLimits(AllUniqueCurveModels.Select(r => r.DefaultLimits()).ToList());
    }

    protected override LimitRange CalculateMinMaxLimit()
    {
      return CalculateMedianLimits(CalculateMinMaxLimits());
    }

    /// <summary>
    /// Example: MinMax 10..110 with 25% gives 10 + 0.25 × 100 = 35, and the reverse conversion
    /// turns 35 back into 25. Both conversions return NaN when either MinMax bound is NaN. The
    /// reverse conversion also returns NaN when the range is zero, which avoids dividing by zero.
    /// </summary>
    private double ConvertFromPercentToAbsolute(double percent)
    {
      if (Double.IsNaN(MinMax.Lower) || Double.IsNaN(MinMax.Upper))
      {
        return Double.NaN;
      }
      var minY = MinMax.Lower;
      var maxY = MinMax.Upper;
      return minY + (percent * 0.01 * (maxY - minY));
    }

    private double ConvertFromAbsoluteToPercent(double value)
    {
      if (Double.IsNaN(MinMax.Lower) || Double.IsNaN(MinMax.Upper))
      {
        return Double.NaN;
      }
      var minY = MinMax.Lower;
      var maxY = MinMax.Upper;
      if (Math.Abs(minY - maxY) <= Double.Epsilon)
      {
        return Double.NaN;
      }

      return (value - minY) * 100 / (maxY - minY);
    }

    public List<PlaResultModel> PlaResultModels => ResultModels.Cast<PlaResultModel>().ToList();

    public static PlaSettingsModelEntity CreateDefaultEntity()
    {
      return new PlaSettingsModelEntity();
    }

    /// <summary>
    /// Runs in the constructor. When both stored limits exceed 1000, each has 1000000 subtracted
    /// and the result is rewritten as a percentage of the current MinMax range, so all later reads
    /// see percent values.
    /// </summary>
    private void ConvertOldAbsoluteEntityLimitsToPrecent()
    {
      if (Entity.LowerLimit > 1000 && Entity.UpperLimit > 1000)
      {
        Entity.LowerLimit = ConvertFromAbsoluteToPercent(Entity.LowerLimit - 1000000);
        Entity.UpperLimit = ConvertFromAbsoluteToPercent(Entity.UpperLimit - 1000000);
      }
    }

    /// <summary>
    /// Returns the first result model's answer that is neither null nor NaN, or null if none
    /// qualifies.
    /// </summary>
    public override double? EvaluateCommonSlopeFor(ICurveModel curve)
    {
      return ResultModels.Select(g => g.EvaluateCommonSlopeFor(curve)).FirstOrDefault(v => v != null && !Double.IsNaN(v.Value));
    }

    private LimitRange CalculateAndSetDefaultLimits()
    {
      var defaultLimits = CalculateDefaultLimits();
      Entity.LowerLimit = ConvertFromAbsoluteToPercent(defaultLimits.Lower);
      Entity.UpperLimit = ConvertFromAbsoluteToPercent(defaultLimits.Upper);
      return defaultLimits;
    }

    /// <summary>
    /// `Entity.Results` is replaced with a fresh list, so only the entities of the current result
    /// models are persisted, each added after its recomputation.
    /// </summary>
    private void UpdateResultModels()
    {
      Entity.Results = new List<PlaResultModelEntity>();
      foreach (var m in PlaResultModels)
      {
        m.Update(NormalizationMode, RelativePotencyType);
        Entity.Results.Add(m.Entity);
      }
    }

    /// <summary>
    /// Normalization preparation and the base update run before the results are rebuilt. When
    /// either absolute limit is NaN, default limits are computed, stored as percentages, applied to
    /// the result models, and the results are rebuilt once more.
    /// </summary>
    public override void Update(NormalizationType normalize, RelativePotencyType relativePotencyType)
    {
      PrepeareNormalizationModeChange(normalize);
      base.Update(normalize, relativePotencyType);
      UpdateResultModels();
      if (Double.IsNaN(AbsoluteUpperLimit) || Double.IsNaN(AbsoluteLowerLimit) || !ResultModels.Any())
      {
        ResultModels.ForEach(r => r.SetLimits(CalculateAndSetDefaultLimits()));
        UpdateResultModels();
      }
    }

    /// <summary>
    /// Non-empty messages from the unique curves are joined with "; ". For example, "a", "" and "b"
    /// give "a; b".
    /// </summary>
    public override string FitMessage
    {
      get
      {
        var messages = AllUniqueCurveModels.Select(r => r.FitMessage)
          .Where(m => m.Any())
          .ToArray();
        if (!messages.Any())
        {
          return "";
        }
        if (messages.Length == 1)
        {
          return messages[0];
        }

        var finalMessage = "";
        for (int i = 0; i < messages.Length - 1; ++i)
        {
          finalMessage += messages[i] + "; ";
        }
        finalMessage += messages[messages.Length - 1];
        return finalMessage;
      }
    }

  }
}
