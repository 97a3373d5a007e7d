/*
 * Stores a single boundary entry, identified by GroupId and linked to a ranking through RankingId.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    public class BoundaryEntity
    {
        /// <summary>
        /// Because this is const, callers copy the value 10 into their own code when they compile,
        /// so changing it needs them rebuilt.
        /// </summary>
        public const int DefaultBindingLevelPercent = 10;

        public string GroupId { get; set; }

        public BoundaryValueTypeDal ValueType { get; set; }

        public double Value { get; set; }

        public string SelectedControl { get; set; }

        public int RankingId { get; set; }

        public int PercentHits { get; set; }
    }
}
