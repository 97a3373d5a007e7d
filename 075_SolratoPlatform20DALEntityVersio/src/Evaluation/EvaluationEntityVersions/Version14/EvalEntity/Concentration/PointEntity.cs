/*
 * One curve's point, named by CurveKey, with its results before and after channel normalization
 * and the channel normalization factor.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  public class PointEntity
  {
    public string CurveKey { get; set; }

    public PointResultsEntity ResultsBeforeNormalization { get; set; } 

    public PointResultsEntity ResultsAfterNormalization { get; set; } 
    
    public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
  }
}
