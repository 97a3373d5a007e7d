/*
 * Pairs a filter key with an include flag. The typed overloads wrap a string, float, int or enum
 * in the matching key class before chaining to the first constructor.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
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
        /// <summary>
        /// Wraps any enum in CurveFilterSectionItemEnumKeyEntity. Serializing it only works for the
        /// enum types that class lists as known types.
        /// </summary>
        public CurveFilterSectionItemEntity(Enum value, bool isIncluded) : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded) { }

        /// <summary>
        /// Leaves Key null and IsIncluded false until they are set.
        /// </summary>
        public CurveFilterSectionItemEntity() { }

        public CurveFilterSectionItemKeyEntity Key { get; set; }

        public bool IsIncluded { get; set; }
    }
}
