/*
 * Holds one curve group's short and long keys, fixed at construction because their setters are
 * private, plus a selection flag that callers may change at any time.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping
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
