/*
 * A changeable container for a list of curve filter sections and an expanded flag. The list is
 * created only when it is first read.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterEntity
    {
        #region private members

        private List<CurveFilterSectionEntity> _filterSectionEntities;

        #endregion

        #region properties

        public List<CurveFilterSectionEntity> FilterSectionEntities
        {
            // A read never returns null: a missing list is created and stored. The setter accepts
            // null, and the next read replaces it with a new empty list.
            get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
            set { _filterSectionEntities = value; }
        }

        public bool IsExpanded { get; set; }

        #endregion
    }
}
