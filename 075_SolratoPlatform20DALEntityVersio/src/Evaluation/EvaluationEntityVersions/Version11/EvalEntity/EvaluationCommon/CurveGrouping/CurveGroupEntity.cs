/*
 * Identifies one curve group by a short key and a long key, both fixed at construction, plus a
 * selection flag that can change.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class CurveGroupEntity
    {
        public CurveGroupEntity(String key, String longKey)
        {
            GroupKey = key;
            LongGroupKey = longKey;
        }
        public String GroupKey { get; private set; }
        public String LongGroupKey { get; private set; }
        public bool IsSelected { get; set; }
    }
}
