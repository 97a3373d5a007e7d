/*
 * Machine learning data for a series: its classifications and four nullable numbers, so a missing
 * value is not read as zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.MachineLearning;

public class SeriesMachineLearningEntity
{
    public SeriesClassificationsEntity Classifications { get; set; }

    public double? ExpectedRmax { get; set; }

    public double? AcceptanceCertainty { get; set; }

    public double? BaselineDifference { get; set; }

    public double? KdFittedRmaxDividedByKdConstantRmax { get; set; }
}
