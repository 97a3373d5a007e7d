/*
 * Holds the curve filter as a list of filter sections plus an expanded flag.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // Creates the list on first read, so reads never return null, even after null was
            // assigned.
            get => _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>());
            set => _filterSectionEntities = value;
        }

        public bool IsExpanded { get; set; }
    }
}
