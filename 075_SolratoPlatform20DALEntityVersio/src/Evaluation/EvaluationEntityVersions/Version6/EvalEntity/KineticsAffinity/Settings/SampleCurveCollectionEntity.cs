/*
 * Records removed data ranges per curve: a series holds a SampleCurveCollectionEntity, whose
 * CurveList holds KinCurveEntity items, each naming a curve by key and listing its RangeEntity
 * items.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
        public List<RangeEntity> RemovedRanges { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }

    public class SampleCurveCollectionEntity 
    {
        public List<KinCurveEntity> CurveList { get; set; }
    }

    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }

    }
}
