/*
 * Serializable curve filter that holds its list of sections and an expanded flag.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [Serializable()]
    public class CurveFilterEntity
    {
        private List<CurveFilterSectionEntity> _filterSectionEntities;
        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // The getter creates an empty list on first read, so readers never get null. Assigning
            // null only makes the next read create a fresh empty list.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }

        public Boolean IsExpanded { get; set; }
    }
}
