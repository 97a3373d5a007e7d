/*
 * A curve group identified by a short and a long key, both fixed at construction, and a mutable
 * selection flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class CurveGroupEntity
    {
        public CurveGroupEntity(string key, string longKey)
        {
            GroupKey = key;
            LongGroupKey = longKey;
        }
        public string GroupKey { get; private set; }
        public string LongGroupKey { get; private set; }
        public bool IsSelected { get; set; }
    }
}
