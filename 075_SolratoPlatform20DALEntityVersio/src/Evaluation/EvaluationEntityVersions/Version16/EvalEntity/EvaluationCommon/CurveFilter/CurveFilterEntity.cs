namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Collections.Generic;

    /// <summary>
    /// Model for holding curve filter settings.
    /// </summary>
    public class CurveFilterEntity
    {
        /// <summary>
        /// The curve filter section entities.
        /// </summary>
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        /// <summary>
        /// Gets or sets the filter section entities.
        /// </summary>
        /// <value>The filter section entities.</value>
        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            get
            {
                // The list is created lazily on first read. A null that was assigned through the
                // setter is therefore never returned, and it is replaced by a new empty list at
                // the next read.
                return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>());
            }

            set
            {
                _filterSectionEntities = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        public bool IsExpanded { get; set; }
    }
}
