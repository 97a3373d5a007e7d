/*
 * Stores a curve filter's list of section entities and whether the filter is shown expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterEntity
	{
		private List<CurveFilterSectionEntity> _filterSectionEntities;
		public List<CurveFilterSectionEntity> FilterSectionEntities
		{
			get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
			// Assigning null is allowed; the getter then replaces it with a fresh empty list on
			// the next read, so readers never see null.
			set { _filterSectionEntities = value; }
		}
		public bool IsExpanded { get; set; }
	}
}
