/*
 * Holds a curve filter as a list of filter sections plus a flag for whether the filter is
 * expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterEntity
	{
		private List<CurveFilterSectionEntity> _filterSectionEntities;
		public List<CurveFilterSectionEntity> FilterSectionEntities
		{
			// Creates the list on first read, so the getter never returns null. If the setter
			// stores null, the next read makes a fresh empty list.
			get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
			set { _filterSectionEntities = value; }
		}

		public bool IsExpanded { get; set; }
	}
}
