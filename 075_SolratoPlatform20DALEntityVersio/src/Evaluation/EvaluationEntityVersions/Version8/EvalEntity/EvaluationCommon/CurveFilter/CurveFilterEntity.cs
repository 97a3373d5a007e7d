using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Holds the filter sections of the curve filter.
    /// </summary>
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        /// <summary>
        /// Lazy loading, because this list is only filled at runtime. Must not be persisted.
        /// </summary>
        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // The getter never returns null; reading it creates an empty list, so a null set here
            // comes back empty.
            get => _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>());
            set => _filterSectionEntities = value;
        }

        public bool IsExpanded { get; set; }
    }
}
