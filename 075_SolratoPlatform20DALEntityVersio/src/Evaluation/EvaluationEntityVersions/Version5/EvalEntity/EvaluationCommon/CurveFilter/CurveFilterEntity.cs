/*
 * Holds the sections of a curve filter and whether the filter is shown expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // Creates an empty list on first read, so callers never see null. This holds even
            // after the setter was given null, since the next read replaces it.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }

        public bool IsExpanded { get; set; }
    }
}
