using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Adds affinity plot options to the common thumbnail settings of the base class.
    /// </summary>
    public class KineticsThumbnailSettingsEntity :ThumbnailSettingsEntity
    {
        /// <summary>
        /// Thumbnail type of the 'Affinity' group of UI elements that allow a user to control the thumbnail type used for the affinity fitting plot thumbnails
        /// </summary>
        public ThumbnailTypeDal ThumbnailType { get; set; }

        /// <summary>
        /// Contains the settings for the logarithmic axis of the affinity thumbnails
        /// </summary>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        /// <summary>
        /// Expresses whether the steady state affinity line of the affinity thumbnails is shown
        /// </summary>
        public bool IsSteadyStateAffinityLineShown { get; set; }

        /// <summary>
        /// Expresses whether the quality control symbol should be shown in the thumbnail plots
        /// </summary>
        public bool IsQualityControlSymbolShown { get; set; }
    }
}
