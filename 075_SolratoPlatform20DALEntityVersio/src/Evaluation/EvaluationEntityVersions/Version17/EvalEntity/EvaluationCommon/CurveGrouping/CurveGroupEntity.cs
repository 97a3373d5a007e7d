/*
 * Names a curve group by a short key and a long key, both fixed at construction. Only IsSelected
 * can change afterwards, and it starts false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    public class CurveGroupEntity {
        public CurveGroupEntity(string key, string longKey) {
            GroupKey = key;
            LongGroupKey = longKey;
        }

        public string GroupKey { get; private set; }
        public string LongGroupKey { get; private set; }
        public bool IsSelected { get; set; }
    }
}
