/*
 * Holds a curve filter as a list of filter sections, plus whether the filter is shown expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // Creates an empty list on first read, so this getter never returns null, even after
            // the setter stores null.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }
        public bool IsExpanded { get; set; }
    }
}
