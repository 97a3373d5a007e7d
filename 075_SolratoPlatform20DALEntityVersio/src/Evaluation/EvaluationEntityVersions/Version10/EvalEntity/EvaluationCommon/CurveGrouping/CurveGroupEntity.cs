/*
 * Holds one curve group's short and long keys, fixed at construction by the private setters, and a
 * selection flag that callers may change at any time.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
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
