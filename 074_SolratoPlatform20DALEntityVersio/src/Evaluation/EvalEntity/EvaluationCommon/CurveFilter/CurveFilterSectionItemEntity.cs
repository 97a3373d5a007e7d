/*
 * Pairs a filter key with whether that item is included. The typed overloads wrap a raw value in
 * the matching key subclass, leaving IsMissingInjection false.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterSectionItemEntity
	{
		public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
		{
			Key = key;
			IsIncluded = isIncluded;
		}

		/// <summary>
		/// A string key becomes a string key entity. The float, int and Enum overloads below do the
		/// same for their own key types.
		/// </summary>
		public CurveFilterSectionItemEntity(string key, bool isIncluded)
			: this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity(float? key, bool isIncluded)
			: this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity(int? key, bool isIncluded)
			: this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity(Enum value, bool isIncluded)
			: this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
		{
		}

		/// <summary>
		/// Leaves Key null and IsIncluded false.
		/// </summary>
		public CurveFilterSectionItemEntity()
		{
		}

		public CurveFilterSectionItemKeyEntity Key { get; set; }

		public bool IsIncluded { get; set; }
	}
}
