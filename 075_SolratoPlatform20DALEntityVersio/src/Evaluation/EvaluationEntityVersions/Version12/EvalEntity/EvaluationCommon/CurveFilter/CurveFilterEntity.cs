/*
 * Holds the sections of a curve filter and whether the filter is expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        #region FilterSectionEntities

        private List<CurveFilterSectionEntity> _filterSectionEntities;
        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // The list is created on first read, so the getter never returns null, and assigning
            // null only makes the next read create a fresh empty list.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }

        #endregion FilterSectionEntities

        public bool IsExpanded { get; set; }
    }
}
