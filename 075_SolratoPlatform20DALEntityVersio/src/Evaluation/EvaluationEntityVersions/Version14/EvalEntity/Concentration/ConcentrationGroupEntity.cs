/*
 * Calibration and result data of one concentration group, identified by GroupKey: calibration
 * curves and trends, channel normalizations, and measured points for samples and control samples,
 * kept in separate lists.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  public class ConcentrationGroupEntity
  {
    public string GroupKey { get; set; }
    public List<CalibrationCurveEntity> CalibrationCurves { get; set; }

    public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }

    public List<PointEntity> SamplePoints { get; set; }

    public List<PointEntity> ControlSamplePoints { get; set; }

    public List<CalibrationTrendEntity> CalibrationTrends { get; set; }

    public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
  }
}
