/*
 * Thumbnail settings for kinetics items. On top of ThumbnailSettingsEntity they add a thumbnail
 * type, log axis settings for the affinity X axis and a steady state affinity line flag.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }

        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
