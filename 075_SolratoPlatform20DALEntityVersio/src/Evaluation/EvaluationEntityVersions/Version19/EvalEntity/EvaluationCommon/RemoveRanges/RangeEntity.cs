namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges
{
    /// <summary>
    /// A removed time range; nothing here enforces that Endpoint1 is below Endpoint2.
    /// </summary>
    public class RangeEntity
    {
        /// <summary>
        /// Start of the range, expressed as time [s]
        /// </summary>
        public float Endpoint1 { get; set; }

        /// <summary>
        /// End of the range, expressed as time [s]
        /// </summary>
        public float Endpoint2 { get; set; }

        /// <summary>
        /// Query/assign offset parameter used by PSL1 and PSL3.
        /// </summary>
        public float Offset { get; set; }
    }
}
