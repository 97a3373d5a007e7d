/*
 * Wraps a stored entity holding a thumbnail's logarithmic-scale flag, reading and writing it
 * directly, and supplies a default entity with the flag off.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models
{
    public class ThumbnailLogAxisSettings
    {
        private readonly ThumbnailLogAxisSettingsEntity _entity;

        public bool IsLogarithmicScale
        {
            get { return _entity.IsLogarithmicScale; }
            set { _entity.IsLogarithmicScale = value; }
        }

        /// <summary>
        /// Rejects a null entity so the property never has to check for one.
        /// </summary>
        public ThumbnailLogAxisSettings(ThumbnailLogAxisSettingsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            _entity = entity;
        }

        /// <summary>
        /// Returns a new entity on each call.
        /// </summary>
        public static ThumbnailLogAxisSettingsEntity CreateDefaultEntity()
        {
            return new ThumbnailLogAxisSettingsEntity
            {
                IsLogarithmicScale = false
            };
        }
    }
}
