using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    using System;

    /// <summary>
    /// Thumbnail axis settings entity for entity transportation
    /// </summary>
    public class ThumbnailAxisSettingsEntity
    {
        /// <summary>
        /// Gets or sets the manual minimum value of the axis.
        /// </summary>
        public float ManualMin { get; set; }

        /// <summary>
        /// Gets or sets the manual maximum value of the axis.
        /// </summary>
        public float ManualMax { get; set; }

        /// <summary>
        /// Gets or sets the scale mode of the axis.
        /// </summary>
        public ScaleModeDal ScaleMode { get; set; }
    }
}
