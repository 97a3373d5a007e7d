/*
 * One entry in a filter section: a key and whether it is included. The convenience constructors
 * wrap a string, float, int or enum in the matching key type and delegate to the main constructor.
 * The parameterless constructor leaves Key null and IsIncluded false.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }

        public CurveFilterSectionItemEntity(String key, bool isIncluded)
        : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(float? key, bool isIncluded)
        : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// Key is always a new wrapper object on this path. A null int goes inside the wrapper, so
        /// Key itself is not null.
        /// </summary>
        public CurveFilterSectionItemEntity(int? key, bool isIncluded)
        : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(Enum value, bool isIncluded)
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
