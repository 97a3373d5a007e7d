/*
 * Machine learning output for one series, holding classifications plus nullable expected Rmax,
 * acceptance certainty, baseline difference and KdFittedRmaxDividedByKdConstantRmax.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning
{
    public class SeriesMachineLearningEntity
    {
        public SeriesClassificationsEntity Classifications { get; set; }
        public double? ExpectedRmax { get; set; }
        public double? AcceptanceCertainty { get; set; }
        public double? BaselineDifference { get; set; }
        public double? KdFittedRmaxDividedByKdConstantRmax { get; set; }
    }
}
