/*
 * Holds curve filter state for display: a list of filter sections and a flag for whether the
 * filter is expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // The getter never returns null. If the field is null on the first read, or after null
            // was assigned, the getter stores a new empty list and returns it.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }

        public bool IsExpanded { get; set; }
    }
}
