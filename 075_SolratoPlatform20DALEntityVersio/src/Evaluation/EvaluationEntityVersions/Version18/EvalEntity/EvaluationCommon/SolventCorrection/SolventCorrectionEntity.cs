/*
 * Stores solvent correction state: whether correction was performed, an extrapolation range, the
 * curves used with their own inclusion flags, and captions for two charts.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SolventCorrection;

public class SolventCorrectionEntity
{
    public bool SolventCorrectionPerformed { get; set; }
    public int ExtrapolationRange { get; set; }
    public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }
    public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
    public ChartCaptionEntity SensorgramChartCaption { get; set; }
}

/// <summary>
/// Each curve is tied to a run, cycle, flow cell and channel. ExcludedPointIndexes lists positions
/// of points left out of that curve and is null unless assigned.
/// </summary>
public class SolventCorrectionCurveEntity
{
    public bool IsIncluded { get; set; }

    public int Cycle { get; set; }
    
    public FlowCellTypeDal FlowCell { get; set; }
    
    public int Channel { get; set; }
    
    public Guid RunGuid { get; set; }
    
    public int[] ExcludedPointIndexes { get; set; }
}
