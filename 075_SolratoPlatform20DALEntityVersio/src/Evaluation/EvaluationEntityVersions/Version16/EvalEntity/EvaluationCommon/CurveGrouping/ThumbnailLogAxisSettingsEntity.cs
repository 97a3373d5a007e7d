using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Settings for one logarithmic axis of the thumbnail chart.
    /// </summary>
    public class ThumbnailLogAxisSettingsEntity
    {
        /// <summary>
        /// Gets or sets whether the axis is logarithmically scaled or not.
        /// </summary>
        public bool IsLogarithmicScale { get; set; }
    }
}
