/*
 * Curve filter holding its sections and an expanded flag.
 */
using System.Collections.Generic;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        /// <summary>
        /// Creates the list lazily on first read, so the getter never returns null. After null is
        /// assigned, the next read returns a fresh empty list.
        /// </summary>
        public List<CurveFilterSectionEntity> FilterSectionEntities { get => _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); set => _filterSectionEntities = value; }
        public bool IsExpanded { get; set; }
    }
}
