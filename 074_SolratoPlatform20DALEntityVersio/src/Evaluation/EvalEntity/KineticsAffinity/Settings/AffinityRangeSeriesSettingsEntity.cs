/*
 * Holds the affinity range options and the selected relative position. Options is null until
 * assigned, and SelectedRelativePosition takes the enum's zero value when unset.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

    public class AffinityRangeSeriesSettingsEntity
    {
        public List<AffinityRangeEntity> Options { get; set; }
        public RelativePositionDal SelectedRelativePosition { get; set; }
    }
}
