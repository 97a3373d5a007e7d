/*
 * Pairs a short and a long group key, fixed by the constructor through private setters, with a
 * selection flag that callers may change.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping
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
