/*
 * Adapts a stored thumbnail axis entity for the evaluation layer: scale mode and manual bounds
 * read and write straight through to the entity, while the logarithmic flag comes from a separate
 * provider.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models
{
    public class ThumbnailAxisSettings : IAxisLogScaleProvider
    {
        private readonly ThumbnailAxisSettingsEntity _entity;
        private readonly IAxisLogScaleProvider _axisLogScaleProvider;

        public ThumbnailAxisSettings(ThumbnailAxisSettingsEntity entity, IAxisLogScaleProvider axisLogScaleProvider)
        {
            _entity = entity;
            _axisLogScaleProvider = axisLogScaleProvider;
        }

        public ScaleMode ScaleMode
        {
            // Each access converts between ScaleModeDal and ScaleMode through MapByName; nothing
            // is cached.
            get { return _entity.ScaleMode.MapByName<ScaleMode>(); }
            set { _entity.ScaleMode = value.MapByName<ScaleModeDal>(); }
        }
        public float ManualMin
        {
            get { return _entity.ManualMin; }
            set { _entity.ManualMin = value; }
        }
        public float ManualMax
        {
            get { return _entity.ManualMax; }
            set { _entity.ManualMax = value; }
        }
        /// <summary>
        /// Reports false when the provider is null; the value is read from the provider on every
        /// access, never stored.
        /// </summary>
        public bool IsLogarithmicScale { get { return _axisLogScaleProvider?.IsLogarithmicScale ?? false; } }
    }
}
