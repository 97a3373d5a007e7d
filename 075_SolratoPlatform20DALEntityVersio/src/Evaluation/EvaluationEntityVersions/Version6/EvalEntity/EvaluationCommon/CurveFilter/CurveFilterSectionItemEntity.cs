/*
 * Pairs a filter key with an included flag. The typed constructors wrap a raw string, float, int
 * or enum in the matching key subclass and leave its IsMissingInjection false.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }

        /// <summary>
        /// A bare null argument matches several overloads and does not compile without a cast. An
        /// int literal such as 5 binds to the int? overload, so pass 5f to get a float key.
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

        public CurveFilterSectionItemEntity()
        {
        }

        public CurveFilterSectionItemKeyEntity Key { get; set; }

        public bool IsIncluded { get; set; }
    }
}
