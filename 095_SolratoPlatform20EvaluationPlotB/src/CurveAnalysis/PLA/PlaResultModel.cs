/*
 * Computes a parallel-line relative-potency result for one control curve against one sample curve
 * and stores every figure on a persisted entity. `Update` refreshes both curves and then
 * recomputes everything. The pooled slope comes from the curves' cross variances and X variances.
 * Relative potency, R² values, slopes, the slope ratio and the confidence interval are all derived
 * from it. Limit changes are passed to both curves before the results are recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
  public class PlaResultModel : CurveAnalysisResultModelBase, ICommonSlopeCallback
  {
    private readonly PlaConfidenceInterval _confidenceIntervalCalculator;
    /// <summary>
    /// The control and sample data are copied into lists for the curve models. This result model is
    /// passed to each curve as its common-slope callback. The confidence-interval calculator is
    /// created last, after both curves exist.
    /// </summary>
    public PlaResultModel(IEnumerable<CurveAnalysisData> controls, IEnumerable<CurveAnalysisData> samples, PlaResultModelEntity entity, 
      LimitRange limits, string groupName, string controlSolution, string sampleSolution, RelativePotencyType relativePotencyType, ICurveGroupModel curveGroupModel, NormalizationType normalized)
      : base(relativePotencyType, curveGroupModel, groupName, controlSolution, sampleSolution)
    {
      Entity = entity;
      ControlCurve = new PlaCurveModel(Entity.Control, controls.ToList(), this, limits, Entity.ControlName, normalized);
      SampleCurve = new PlaCurveModel(Entity.Sample, samples.ToList(), this, limits, Entity.NonControlName, normalized);
      _confidenceIntervalCalculator = new PlaConfidenceInterval(this);
    }

    public PlaResultModelEntity Entity { get; }


    public override string ControlName
    {
      get { return Entity.ControlName; }
      set { Entity.ControlName = value; }
    }

    public override string NonControlName
    {
      get { return Entity.NonControlName; }
      set { Entity.NonControlName = value; }
    }

    public override double RelativePotency
    {
      get { return Entity.RelativePotency; }
      set { Entity.RelativePotency = value; }
    }

    public override double LowerConfidenceInterval
    {
      get { return Entity.LowRelativePotencyConfidenceInterval; }
      set { Entity.LowRelativePotencyConfidenceInterval = value; }
    }

    public override double UpperConfidenceInterval
    {
      get { return Entity.HighRelativePotencyConfidenceInterval; }
      set { Entity.HighRelativePotencyConfidenceInterval = value; }
    }

    public override double CommonSlope
    {
      get { return Entity.CommonSlope; }
      set { Entity.CommonSlope = value; }
    }

    public override double CommonR2
    {
      get { return Entity.CommonR2; }
      set { Entity.CommonR2 = value; }
    }

    public override double ControlSlope
    {
      get { return Entity.ControlSlope; }
      set { Entity.ControlSlope = value; }
    }

    public override double ControlR2
    {
      get { return Entity.ControlR2; }
      set { Entity.ControlR2 = value; }
    }

    public override double SampleR2
    {
      get { return Entity.SampleR2; }
      set { Entity.SampleR2 = value; }
    }

    public override double SampleSlope
    {
      get { return Entity.SampleSlope; }
      set { Entity.SampleSlope = value; }
    }

    public override double SlopeRatio
    {
      get { return Entity.SlopeRatio; }
      set { Entity.SlopeRatio = value; }
    }

    public PlaCurveModel PlaControlCurve => (PlaCurveModel)ControlCurve;
    public PlaCurveModel PlaSampleCurve => (PlaCurveModel)SampleCurve;


    /// <summary>
    /// `RelativePotencyType` is set before recomputing, so `CreateResultsModel` applies the new
    /// type.
    /// </summary>
    public override void Update(NormalizationType normalize, RelativePotencyType relativePotencyType)
    {
      RelativePotencyType = relativePotencyType;
      SampleCurve.Update(normalize);
      ControlCurve.Update(normalize);
      CreateResultsModel();
    }

    internal double LogRelativePotencyWithoutXAverage { get; private set; }

    /// <summary>
    /// Pooled slope = (control cross variance + sample cross variance) / (control X variance +
    /// sample X variance). If either curve's X variance is below epsilon, the pooled denominator is
    /// forced to 0, so the slope becomes +infinity and relative potency becomes NaN. Otherwise log
    /// RP = (xC − xS) − (yC − yS)/slope. Example: xC=1, xS=0.8, yC=2, yS=1.5, slope=2 gives 0.2 −
    /// 0.25 = −0.05. In non-logarithmic mode this becomes 10^−0.05 ≈ 0.891, or 89.1 when shown as a
    /// percentage.
    /// </summary>
    protected override void CreateResultsModel()
    {
      var combinedXVariance = PlaControlCurve.XAlmostVariance + PlaSampleCurve.XAlmostVariance;
      if (PlaControlCurve.XAlmostVariance < double.Epsilon || PlaSampleCurve.XAlmostVariance < double.Epsilon)
      {
        combinedXVariance = 0;
      }
      var rpSlopePPP = combinedXVariance < Double.Epsilon ? Double.PositiveInfinity : (PlaControlCurve.CrossVariance + PlaSampleCurve.CrossVariance) / combinedXVariance;
      if (Double.IsInfinity(rpSlopePPP))
      {
        RelativePotency = Double.NaN; 
      }
      else
      {
        LogRelativePotencyWithoutXAverage = -(PlaControlCurve.YAverage - PlaSampleCurve.YAverage) / rpSlopePPP;
        RelativePotency = (PlaControlCurve.XAverage - PlaSampleCurve.XAverage) - ((PlaControlCurve.YAverage - PlaSampleCurve.YAverage) / rpSlopePPP);

        if (!IsLogarithmic)
        {
          RelativePotency = Math.Pow(10, RelativePotency);
        }

        if (ShowPercentage)
        {
          RelativePotency = 100 * RelativePotency;
        }
      }

      // `CommonSlope` is written even when it is +infinity, and the per-curve R² and slope values
      // are copied before the confidence-interval update reads them.
      CommonR2 = (PlaControlCurve.R2 + PlaSampleCurve.R2) / 2;

      CommonSlope = rpSlopePPP;
      ControlR2 = PlaControlCurve.R2;
      ControlSlope = PlaControlCurve.Slope;
      SampleR2 = PlaSampleCurve.R2;
      SampleSlope = PlaSampleCurve.Slope;

      // confidence interval uses some parameters that are not available for the results like valid control2 limits which
      // means that it is nessesary to have these values set earlier
      _confidenceIntervalCalculator.Update();
      // The calculator works in log space, so in non-logarithmic mode both bounds are raised as
      // powers of 10, matching the relative-potency conversion above.
      LowerConfidenceInterval = IsLogarithmic ? _confidenceIntervalCalculator.LowerConfidenceInterval : Math.Pow(10, _confidenceIntervalCalculator.LowerConfidenceInterval);
      UpperConfidenceInterval = IsLogarithmic ? _confidenceIntervalCalculator.UpperConfidenceInterval : Math.Pow(10, _confidenceIntervalCalculator.UpperConfidenceInterval);

      if (ShowPercentage)
      {
        LowerConfidenceInterval = 100 * LowerConfidenceInterval;
        UpperConfidenceInterval = 100 * UpperConfidenceInterval;
      }

      // Ratio of sample slope to control slope. For example, slopes 1.8 and 2.0 give 0.9. A
      // control slope within epsilon of zero yields +infinity.
      SlopeRatio = Math.Abs(PlaControlCurve.Slope) > double.Epsilon ? (PlaSampleCurve.Slope / PlaControlCurve.Slope) : Double.PositiveInfinity;

    }

    public override void SetLimits(LimitRange limits)
    {
      PlaSampleCurve.SetLimits(limits);
      PlaControlCurve.SetLimits(limits);
    }

    public override void UpdateLimits(LimitRange limits, NormalizationType normalizeMode)
    {
      PlaSampleCurve.UpdateLimits(limits, normalizeMode);
      PlaControlCurve.UpdateLimits(limits, normalizeMode);
      CreateResultsModel();
    }

    /// <summary>
    /// The control curve is asked first, and the sample curve is asked only when the control
    /// returns null.
    /// </summary>
    public override double? EvaluateCommonSlopeFor(ICurveModel curve)
    {
      var answer = ControlCurve.EvaluateCommonSlopeFor(curve);
      if (answer != null)
      {
        return answer;
      }
      return SampleCurve.EvaluateCommonSlopeFor(curve);
    }

    /// <summary>
    /// A default entity always has both curve entities present, because the constructor reads
    /// `Entity.Control` and `Entity.Sample`.
    /// </summary>
    public static PlaResultModelEntity CreateDefaultEntity()
    {
      return new PlaResultModelEntity { Control = PlaCurveModel.CreateDefaultEntity(), Sample = PlaCurveModel.CreateDefaultEntity() };
    }
  }
}
