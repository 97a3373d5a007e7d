/*
 * Serializable thumbnail axis settings: a scale mode plus a manual minimum and maximum, both 0
 * until set.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    [Serializable()]
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }

        public float ManualMax { get; set; }

        public ScaleModeDal ScaleMode { get; set; }
    }
}
