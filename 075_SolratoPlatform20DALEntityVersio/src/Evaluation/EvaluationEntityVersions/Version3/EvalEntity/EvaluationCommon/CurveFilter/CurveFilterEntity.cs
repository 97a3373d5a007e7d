/*
 * Holds the sections of a curve filter together with a flag for whether the filter is expanded.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
#pragma warning disable 618, CS1591
	public class CurveFilterEntity
	{
		private List<CurveFilterSectionEntity> _filterSectionEntities;
		/// <summary>
		/// Creates an empty list on the first read, so this getter never returns null. Assigning
		/// null clears the field, and the next read then creates a fresh empty list.
		/// </summary>
		public List<CurveFilterSectionEntity> FilterSectionEntities { get { return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>()); } set { _filterSectionEntities = value; } }

		public bool IsExpanded { get; set; }
	}
#pragma warning restore 618, CS1591
}
