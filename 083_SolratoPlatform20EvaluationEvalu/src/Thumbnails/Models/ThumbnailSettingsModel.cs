/*
 * Wraps a stored ThumbnailSettingsEntity so that thumbnail size and the two selection flags read
 * from and write to the entity, and pairs it with one ThumbnailAxisSettings per axis built from
 * the entity's XSettings and YSettings. Create builds both axis objects, each with an optional
 * log-scale provider, and then calls the constructor. CreateDefaultEntity and
 * SetDefaultEntityValues fill a new entity with starting values before any model wraps it.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models
{
    public class ThumbnailSettingsModel
    {
        protected ThumbnailSettingsEntity Entity { get; }

        public ThumbnailSize ThumbnailSize
        {
            // Both accessors convert through EnumConverter.MapByName, between the view-side
            // ThumbnailSize and the stored ThumbnailSizeDal.
            get => EnumConverter.MapByName<ThumbnailSize>(Entity.ThumbnailSize);
            set => Entity.ThumbnailSize = EnumConverter.MapByName<ThumbnailSizeDal>(value);
        }
        public bool IsToggleSelection
        {
            get => Entity.IsToggleSelection;
            set => Entity.IsToggleSelection = value;
        }
        public bool ExportOnlySelected
        {
            get => Entity.ExportOnlySelected;
            set => Entity.ExportOnlySelected = value;
        }
        public ThumbnailAxisSettings XSettings { get; }
        public ThumbnailAxisSettings YSettings { get; }

        public static ThumbnailSettingsModel Create(ThumbnailSettingsEntity entity)
        {
            // Passes null for both log-scale providers, so neither axis object gets one.
            return Create(entity, null, null);
        }
        public static ThumbnailSettingsModel Create(ThumbnailSettingsEntity entity, IAxisLogScaleProvider xAxisLogScaleProvider, IAxisLogScaleProvider yAxisLogScaleProvider)
        {
            ThumbnailAxisSettings xSettings = CreateXSettings(entity, xAxisLogScaleProvider);
            ThumbnailAxisSettings ySettings = CreateYSettings(entity, yAxisLogScaleProvider);

            return new ThumbnailSettingsModel(entity, xSettings, ySettings);
        }
        private static ThumbnailAxisSettings CreateXSettings(ThumbnailSettingsEntity entity, IAxisLogScaleProvider xAxisLogScaleProvider)
        {
            return new ThumbnailAxisSettings(entity.XSettings, xAxisLogScaleProvider);
        }
        /// <summary>
        /// The protected overloads let derived classes build an axis object from the entity without
        /// a log-scale provider.
        /// </summary>
        protected static ThumbnailAxisSettings CreateXSettings(ThumbnailSettingsEntity entity)
        {
            return CreateXSettings(entity, null);
        }
        private static ThumbnailAxisSettings CreateYSettings(ThumbnailSettingsEntity entity, IAxisLogScaleProvider yAxisLogScaleProvider)
        {
            return new ThumbnailAxisSettings(entity.YSettings, yAxisLogScaleProvider);
        }
        protected static ThumbnailAxisSettings CreateYSettings(ThumbnailSettingsEntity entity)
        {
            return CreateYSettings(entity, null);
        }
        /// <summary>
        /// The entity is stored as given. The size and flag setters write straight into it, so the
        /// caller's entity reflects every change.
        /// </summary>
        public ThumbnailSettingsModel(ThumbnailSettingsEntity entity, ThumbnailAxisSettings xSettings, ThumbnailAxisSettings ySettings)
        {
            Entity = entity;
            XSettings = xSettings;
            YSettings = ySettings;
        }

        /// <summary>
        /// Defaults are Standard size and, on both axes, automatic scaling with a manual range of 1
        /// to 100, so the manual range is already valid and positive if the user switches to manual
        /// or logarithmic.
        /// </summary>
        public static ThumbnailSettingsEntity CreateDefaultEntity()
        {
            var entity = new ThumbnailSettingsEntity();
            SetDefaultEntityValues(entity);
            return entity;
        }
        /// <summary>
        /// Protected so that derived classes can apply the same defaults to an entity they create
        /// themselves.
        /// </summary>
        protected static void SetDefaultEntityValues(ThumbnailSettingsEntity entity)
        {
            entity.ThumbnailSize = ThumbnailSizeDal.Standard;
            // Each axis gets its own new entity instance, so changing the X range never changes
            // the Y range.
            entity.XSettings = new ThumbnailAxisSettingsEntity
            {
                ManualMin = 1,
                ManualMax = 100,
                ScaleMode = ScaleModeDal.Individual
            };
            entity.YSettings = new ThumbnailAxisSettingsEntity
            {
                ManualMin = 1,
                ManualMax = 100,
                ScaleMode = ScaleModeDal.Individual
            };
        }
    }
}
