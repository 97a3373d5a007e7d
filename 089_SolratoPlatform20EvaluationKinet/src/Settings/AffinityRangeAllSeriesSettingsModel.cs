/*
 * Exposes four display flags of the affinity-range settings as properties that read and write the
 * wrapped entity directly, so every set changes the entity object the caller passed in.
 * CreateDefaultEntity supplies the starting values for a new entity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class AffinityRangeAllSeriesSettingsModel
    {
        private AffinityRangeAllSeriesSettingsEntity Entity { get; set; }

        public bool IsAffinityRangeVisible
        {
            get
            {
                return Entity.IsAffinityRangeVisible;
            }
            set
            {
                Entity.IsAffinityRangeVisible = value;
            }
        }

        public bool IsSteadyStateAffinityLineShown
        {
            get
            {
                return Entity.IsSteadyStateAffinityLineShown;
            }
            set
            {
                Entity.IsSteadyStateAffinityLineShown = value;
            }
        }

        public bool ExtrapolateAffinityCurves
        {
            get
            {
                return Entity.ExtrapolateAffinityCurves;
            }
            set
            {
                Entity.ExtrapolateAffinityCurves = value;
            }
        }

        public bool ShowRmaxExpectedAndExtraCurves
        {
            get
            {
                return Entity.ShowRmaxExpectedAndExtraCurves;
            }
            set
            {
                Entity.ShowRmaxExpectedAndExtraCurves = value;
            }
        }

        /// <summary>
        /// The entity is kept by reference without a null check, so a null entity fails only on the
        /// first property access.
        /// </summary>
        public AffinityRangeAllSeriesSettingsModel(AffinityRangeAllSeriesSettingsEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Defaults show the affinity range and the steady-state affinity line, and leave curve
        /// extrapolation and the Rmax-expected and extra curves off.
        /// </summary>
        public static AffinityRangeAllSeriesSettingsEntity CreateDefaultEntity()
        {

            return new AffinityRangeAllSeriesSettingsEntity
            {
                IsAffinityRangeVisible = true,
                IsSteadyStateAffinityLineShown = true,
                ExtrapolateAffinityCurves = false,
                ShowRmaxExpectedAndExtraCurves = false
            };
        }
    }
}
