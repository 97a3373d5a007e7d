/*
 * Serializable flag for whether a thumbnail axis uses a logarithmic scale.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    [Serializable()]
    public class ThumbnailLogAxisSettingsEntity
    {
        public bool IsLogarithmicScale { get; set; }
    }
}
