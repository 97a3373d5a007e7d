/*
 * Adapts a KineticsThumbnailSettingsEntity, held by the ThumbnailSettingsModel base, into typed
 * settings for kinetics and affinity thumbnails. Create wraps the entity's affinity log-axis
 * settings and hands both to the constructor. The constructor also passes x and y axis settings
 * built from the entity to the base. The type and flag properties read and write the entity
 * directly, and the thumbnail type is mapped by name between the DAL and business enums.
 * CurrentXLogAxisSettings and IsAffinityAndLogarithmicScale give log-axis behaviour to affinity
 * thumbnails only.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class KineticsThumbnailSettingsModel : ThumbnailSettingsModel, IQualityControlSettings
    {
        /// <summary>
        /// A typed view of the entity stored in the base class, cast on every access; no separate
        /// copy is held.
        /// </summary>
        private KineticsThumbnailSettingsEntity KineticsThumbnailSettingsEntity
        {
            get { return (KineticsThumbnailSettingsEntity)base.Entity; }
        }

        public static KineticsThumbnailSettingsModel Create(KineticsThumbnailSettingsEntity entity)
        {
            // The log-axis wrapper is built from the entity's own AffinityXLogAxisSettings, which
            // CreateDefaultKineticsThumbnailSettingsEntity fills with a default.
            var affinityXLogAxisSettings = new ThumbnailLogAxisSettings(entity.AffinityXLogAxisSettings);
            return new KineticsThumbnailSettingsModel(entity, affinityXLogAxisSettings);
        }

        public KineticsThumbnailSettingsModel(KineticsThumbnailSettingsEntity entity,
            ThumbnailLogAxisSettings affinityXLogAxisSettings)
            : base(entity, CreateXSettings(entity), CreateYSettings(entity))
        {
            AffinityXLogAxisSettings = affinityXLogAxisSettings;
        }

        public static KineticsThumbnailSettingsEntity CreateDefaultKineticsThumbnailSettingsEntity(ThumbnailTypeDal thumbnailType)
        {
            var kineticsThumbnailSettingsEntity = new KineticsThumbnailSettingsEntity();
            // Shared defaults are set first, so the kinetics values assigned afterwards take
            // precedence over anything SetDefaultEntityValues writes to the same fields.
            SetDefaultEntityValues(kineticsThumbnailSettingsEntity);
            kineticsThumbnailSettingsEntity.ThumbnailType = thumbnailType;
            kineticsThumbnailSettingsEntity.IsSteadyStateAffinityLineShown = true;
            kineticsThumbnailSettingsEntity.IsQualityControlSymbolShown = true;
            kineticsThumbnailSettingsEntity.ExtrapolateAffinityCurves = false;
            kineticsThumbnailSettingsEntity.ShowRmaxExpectedAndExtraCurves = false;
            kineticsThumbnailSettingsEntity.AffinityXLogAxisSettings = ThumbnailLogAxisSettings.CreateDefaultEntity();
            return kineticsThumbnailSettingsEntity;
        }

        public ThumbnailType ThumbnailType
        {
            get
            {
                return EnumConverter.MapByName<ThumbnailType>((ThumbnailTypeDal?) KineticsThumbnailSettingsEntity.ThumbnailType);
            }
            set
            {
                KineticsThumbnailSettingsEntity.ThumbnailType = EnumConverter.MapByName<ThumbnailTypeDal>(value);
            }
        }

        /// <summary>
        /// Set only by the constructor, from the wrapper that Create or the caller supplies.
        /// </summary>
        public ThumbnailLogAxisSettings AffinityXLogAxisSettings { get; private set; }

        public bool IsAffinityAndLogarithmicScale
        {
            get
            {
                // False for every non-affinity thumbnail type, whatever the affinity log-axis
                // setting says.
                return ThumbnailType == ThumbnailType.Affinity && AffinityXLogAxisSettings.IsLogarithmicScale;
            }
        }

        public ThumbnailLogAxisSettings CurrentXLogAxisSettings
        {
            get
            {
                // Only Affinity thumbnails have a log x axis here; every other type gets null, so
                // callers must handle null.
                switch (ThumbnailType)
                {
                    case ThumbnailType.Affinity:
                        return AffinityXLogAxisSettings;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// This flag and the three below pass straight through to the entity, so a change is stored
        /// there at once.
        /// </summary>
        public bool IsSteadyStateAffinityLineShown
        {
            get { return KineticsThumbnailSettingsEntity.IsSteadyStateAffinityLineShown; }
            set
            {
                KineticsThumbnailSettingsEntity.IsSteadyStateAffinityLineShown = value;
            }
        }

        public bool IsQualityControlSymbolShown
        {
            get { return KineticsThumbnailSettingsEntity.IsQualityControlSymbolShown; }
            set
            {
                KineticsThumbnailSettingsEntity.IsQualityControlSymbolShown = value;
            }
        }

        public bool ExtrapolateAffinityCurves
        {
            get { return KineticsThumbnailSettingsEntity.ExtrapolateAffinityCurves; }
            set
            {
                KineticsThumbnailSettingsEntity.ExtrapolateAffinityCurves = value;
            }
        }

        public bool ShowRmaxExpectedAndExtraCurves
        {
            get { return KineticsThumbnailSettingsEntity.ShowRmaxExpectedAndExtraCurves; }
            set
            {
                KineticsThumbnailSettingsEntity.ShowRmaxExpectedAndExtraCurves = value;
            }
        }
    }
}
