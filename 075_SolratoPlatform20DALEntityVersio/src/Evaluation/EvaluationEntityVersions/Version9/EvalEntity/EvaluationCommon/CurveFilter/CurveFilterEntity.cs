/*
 * Holds a curve filter's sections and whether the filter is expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;
        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // Never returns null: a missing list, including one set to null, is replaced by a new
            // empty list on the next read.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }

        public bool IsExpanded { get; set; }
    }
}
