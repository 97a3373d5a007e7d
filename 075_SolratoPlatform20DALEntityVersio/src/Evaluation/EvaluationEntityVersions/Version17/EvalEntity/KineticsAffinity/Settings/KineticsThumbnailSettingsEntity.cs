/*
 * Extends the shared thumbnail settings with kinetics choices: a thumbnail type, log-axis settings
 * for the affinity X axis, and switches for the steady-state affinity line and quality-control
 * symbol.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
        /// <summary>
        /// Separate from the flag of the same name in AffinityRangeAllSeriesSettingsEntity, so the
        /// two can differ.
        /// </summary>
        public bool IsSteadyStateAffinityLineShown { get; set; }
        public bool IsQualityControlSymbolShown { get; set; }
    }
}
