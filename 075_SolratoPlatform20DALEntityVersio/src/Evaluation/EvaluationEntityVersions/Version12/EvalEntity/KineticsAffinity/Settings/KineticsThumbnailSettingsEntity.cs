using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Thumbnail settings
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Select to show af03 Preview sensorgram
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ThumbnailTypeDal ThumbnailType { get; set; }

        /// <summary>
        /// Determines the x axis settings for affinity plots
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        /// <summary>
        /// Determines if the affinity line for steady state affinity will be shown or not
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
