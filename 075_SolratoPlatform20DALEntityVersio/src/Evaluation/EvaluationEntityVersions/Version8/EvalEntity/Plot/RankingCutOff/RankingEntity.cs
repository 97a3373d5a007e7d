namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.RankingCutOff
{
    /// <summary>
    /// This is the base class to deay with different cut-off versions. It is the abstract form
    /// The other Phases defines the concrete versions we anticipatet
    /// </summary>
    public class RankingEntity
    {
        /// <summary>
        /// Id, Value and Name are plain values; nothing here enforces unique Ids or any range for
        /// Value.
        /// </summary>
        public int Id {get;set;}
        public int Value { get; set; }
        public string Name { get; set; }
    }

}
