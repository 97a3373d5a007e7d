/*
 * Pairs one filter key with whether curves matching it are included. Constructors accept a key
 * object, or a string, nullable float, nullable integer or enum value that is wrapped in the
 * matching key subclass.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }

        /// <summary>
        /// The string, float, integer and enum constructors wrap the value in a new key without
        /// setting IsMissingInjection, so it stays false. Use the key classes' factory methods when
        /// that flag is needed.
        /// </summary>
        public CurveFilterSectionItemEntity(string key, bool isIncluded) : this(
            new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(float? key, bool isIncluded) : this(
            new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(int? key, bool isIncluded) : this(
            new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(System.Enum value, bool isIncluded) : this(
            new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
        {
        }

        /// <summary>
        /// Leaves Key null and IsIncluded false until the properties are set.
        /// </summary>
        public CurveFilterSectionItemEntity()
        {
        }

        public CurveFilterSectionItemKeyEntity Key { get; set; }
        public bool IsIncluded { get; set; }
    }
}
