/*
 * Pairs a short and a long group key with a selection flag. The keys are fixed at construction
 * because their setters are private; callers can change the flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping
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
