/*
 * Holds a list of filter sections and an expanded flag. The list getter creates an empty list on
 * first read, including after the setter has been given null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    public class CurveFilterEntity {
        private List<CurveFilterSectionEntity> _filterSectionEntities;

        public List<CurveFilterSectionEntity> FilterSectionEntities {
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set {_filterSectionEntities = value;}
        }

        public bool IsExpanded { get; set; }
    }
}
