/*
 * Holds a list of curve filter sections and an expanded flag; reading the list never yields null,
 * because a null field, even one set on purpose, is replaced by a new empty list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterEntity
	{
		private List<CurveFilterSectionEntity> _filterSectionEntities;

		public List<CurveFilterSectionEntity> FilterSectionEntities
		{
			get
			{
				return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>());
			}
			set 
			{ 
				_filterSectionEntities = value;
			}
		}

		public bool IsExpanded { get; set; }
	}
}
