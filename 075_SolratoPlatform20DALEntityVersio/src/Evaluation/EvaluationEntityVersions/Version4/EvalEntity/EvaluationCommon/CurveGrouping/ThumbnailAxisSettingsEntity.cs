/*
 * Scale settings for one thumbnail axis: a scale mode plus manual lower and upper bounds; nothing
 * here checks that ManualMin lies below ManualMax.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }
}
