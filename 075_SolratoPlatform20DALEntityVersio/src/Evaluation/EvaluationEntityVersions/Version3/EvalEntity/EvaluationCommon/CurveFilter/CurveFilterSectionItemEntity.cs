/*
 * Represents one filter entry as a typed key plus an include flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
{
#pragma warning disable 618, CS1591
	public class CurveFilterSectionItemEntity
	{
		public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
		{
			Key = key;
			IsIncluded = isIncluded;
		}

		/// <summary>
		/// These constructors wrap a string, float? or int? in the matching key subclass. For
		/// example, (5, true) binds to the int? overload and produces an integer key with value 5
		/// that is included.
		/// </summary>
		public CurveFilterSectionItemEntity(string key, bool isIncluded) : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded) { }
		public CurveFilterSectionItemEntity(float? key, bool isIncluded) : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded) { }
		public CurveFilterSectionItemEntity(int? key, bool isIncluded) : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded) { }
		/// <summary>
		/// Leaves Key null and IsIncluded false for callers that fill them in afterwards.
		/// </summary>
		public CurveFilterSectionItemEntity() { }

		public CurveFilterSectionItemKeyEntity Key { get; set; }
		public bool IsIncluded { get; set; }
	}
#pragma warning restore 618, CS1591
}
