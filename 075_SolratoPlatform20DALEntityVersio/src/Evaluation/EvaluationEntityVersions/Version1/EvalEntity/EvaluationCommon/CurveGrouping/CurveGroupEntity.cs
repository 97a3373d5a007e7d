/*
 * Holds a group's short and long key, which are fixed at construction because their setters are
 * private, along with a selection flag that can change.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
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
