using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Curve filter model. Can also be called filter view, or filter view.
    /// Contains a list of FilterSectionEntities, where each entity describes
    /// a category that can be used to filter curves, e.g. dilution series, solution concentration,
    /// run, first.
    /// </summary>
    public class CurveFilterEntity
    {
        /// <summary>
        /// Backed by a field so the getter can create the list on first use.
        /// </summary>
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        /// <summary>
        /// Gets the filter section entities.
        /// </summary>
        /// <value>The filter section entities.</value>
        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // A missing list becomes an empty one on first read, so callers never see null from
            // the getter. Assigning null only resets it to a new empty list on the next read.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set
            {
                // The list is stored by reference, and later changes to the caller's list show up
                // here.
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
