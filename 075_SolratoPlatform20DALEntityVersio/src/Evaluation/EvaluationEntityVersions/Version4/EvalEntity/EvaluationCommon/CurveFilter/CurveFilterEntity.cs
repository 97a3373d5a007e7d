/*
 * Holds filter sections plus an expanded flag, creating the section list lazily on first read.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            get
            {
                // Never returns null: after a null set, the next get stores and returns a new
                // empty list.
                return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>());
            }
            set
            {
                _filterSectionEntities = value;
            }
        }

        public bool IsExpanded { get; set; }
    }
}
