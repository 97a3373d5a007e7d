using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// A curve group; the keys are set once at construction.
    /// </summary>
    public class CurveGroupEntity
    {
        public CurveGroupEntity(string key, string longKey)
        {
            GroupKey = key;
            LongGroupKey = longKey;
        }

        public string GroupKey { get; private set; }

        /// <summary>
        /// The long key is used when different groups share the same short group key, 
        /// for example in a CDR, when groups can share an injection index.
        /// </summary>
        public string LongGroupKey { get; private set; }

        public bool IsSelected { get; set; }
    }
}
