/*
 * A curve group identified by a short key and a long key. Both keys are fixed by the constructor
 * through private setters, so only the selection flag can change afterwards.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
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

        public Boolean IsSelected { get; set; }
    }
}
