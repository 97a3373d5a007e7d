/*
 * Two on/off flags that apply across all series: one for showing the affinity range and one for
 * the steady-state affinity line.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        #region Properties

        public bool IsAffinityRangeVisible { get; set; }

        public bool IsSteadyStateAffinityLineShown { get; set; }

        #endregion
    }
}
