/*
 * Holds the sections of a curve filter and whether the filter is expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterEntity
	{
		private List<CurveFilterSectionEntity> _filterSectionEntities;

		public List<CurveFilterSectionEntity> FilterSectionEntities
		{
			// Creates the list on first read, so callers never see null. If the setter is given
			// null, the next read replaces it with a new empty list.
			get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); }
			set { _filterSectionEntities = value; }
		}

		public bool IsExpanded { get; set; }
	}
}
