/*
 * A single filter entry, made of a typed key and an inclusion flag. The typed-value constructors
 * wrap the raw value in the matching key subclass and chain to the first constructor.
 * IsMissingInjection stays false on keys built this way; a bare null argument is ambiguous among
 * these overloads and needs a cast.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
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
        /// Leaves Key null and IsIncluded false.
        /// </summary>
        public CurveFilterSectionItemEntity()
        {
        }

        public CurveFilterSectionItemKeyEntity Key { get; set; }

        public bool IsIncluded { get; set; }
    }
}
