/*
 * One entry of a filter section: a key and whether that entry is included.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterSectionItemEntity
	{

		/// <summary>
		/// The typed constructors below wrap a raw string, float, int or enum value in the matching
		/// key class. Keys built that way keep IsMissingInjection false, because only the factory
		/// methods set it.
		/// </summary>
		public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
		{
			Key = key;
			IsIncluded = isIncluded;
		}

		public CurveFilterSectionItemEntity(string key, bool isIncluded) : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity(float? key, bool isIncluded) : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity(int? key, bool isIncluded) : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity(Enum value, bool isIncluded) : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
		{
		}

		/// <summary>
		/// This constructor leaves Key null and IsIncluded false.
		/// </summary>
		public CurveFilterSectionItemEntity()
		{
		}

		#region Key
		public CurveFilterSectionItemKeyEntity Key { get; set; }
		#endregion Key

		#region IsIncluded
		public bool IsIncluded { get; set; }
		#endregion IsIncluded
	}

}
