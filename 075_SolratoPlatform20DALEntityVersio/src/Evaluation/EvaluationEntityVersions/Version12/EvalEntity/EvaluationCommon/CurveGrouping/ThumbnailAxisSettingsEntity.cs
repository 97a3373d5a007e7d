/*
 * Thumbnail axis settings: a scale mode plus manual minimum and maximum floats, with no check that
 * the minimum lies below the maximum.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        #region ScaleMode
        public ScaleModeDal ScaleMode { get; set; }

        #endregion ScaleMode
    }
}
