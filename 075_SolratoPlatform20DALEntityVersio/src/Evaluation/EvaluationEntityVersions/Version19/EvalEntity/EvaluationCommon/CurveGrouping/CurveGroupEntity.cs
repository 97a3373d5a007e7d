namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// One group from a grouping choice, known by three keys.
    /// </summary>
    public class CurveGroupEntity
    {
        /// <summary>
        /// CurveGroup is a grouping from a GroupingChoice (e.g. channel = 1 from GroupingChoiceType ByChannel)
        /// </summary>
        /// <param name="key">Display key of curves,e.g. 1</param>
        /// <param name="longKey">Display long key of curves, e.g. Channel1</param>
        /// <param name="fullKey">Link key to indicate the underlying fullGroupingKey</param>
        public CurveGroupEntity(string key, string longKey, string fullKey)
        {
            // Keys are set only here; the private setters keep them fixed after construction.
            GroupKey = key;
            LongGroupKey = longKey;
            FullGroupKey = fullKey;
        }

        public string GroupKey { get; private set; }

        public string LongGroupKey { get; private set; }

        public string FullGroupKey { get; private set; }

        public bool IsSelected { get; set; }
    }
}
