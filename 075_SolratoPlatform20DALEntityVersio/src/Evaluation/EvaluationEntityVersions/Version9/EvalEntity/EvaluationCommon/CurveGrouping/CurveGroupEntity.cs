/*
 * Holds one curve group as two string keys fixed at construction plus a selection flag that
 * callers may change afterwards.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Contains information about a curve group.
    /// </summary>
    public class CurveGroupEntity
    {
        public CurveGroupEntity(string key, string longKey)
        {
            GroupKey = key;
            LongGroupKey = longKey;
        }

        /// <summary>
        /// The two keys have private setters, so only the constructor assigns them; null or empty
        /// strings are stored as given.
        /// </summary>
        public string GroupKey { get; private set; }
        public string LongGroupKey { get; private set; }
        public bool IsSelected { get; set; }
    }
}
