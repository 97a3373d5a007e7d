/*
 * Pairs a filter key with an included flag. The typed constructors wrap a string, float, int or
 * enum in the matching key subclass and pass it to the main constructor. The empty constructor
 * leaves Key null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
	public class CurveFilterSectionItemEntity
	{
		public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
		{
			Key = key;
			IsIncluded = isIncluded;
		}

		/// <summary>
		/// Keys built by these convenience constructors keep IsMissingInjection false. A key with
		/// that flag set comes from a key class's static factory and is passed in through the first
		/// constructor.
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

		public CurveFilterSectionItemEntity(System.Enum value, bool isIncluded)
			: this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
		{
		}

		public CurveFilterSectionItemEntity()
		{
		}

		public CurveFilterSectionItemKeyEntity Key { get; set; }

		public bool IsIncluded { get; set; }
	}
}
