/*
 * Pairs a filter item key with an include flag. The typed constructors wrap a string, float?, int?
 * or Enum value in the matching key entity and pass it to the first constructor.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    public class CurveFilterSectionItemEntity {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded) {
            Key = key;
            IsIncluded = isIncluded;
        }

        /// <summary>
        /// A bare null argument matches several of these overloads and does not compile, so callers
        /// must cast it to the intended type first.
        /// </summary>
        public CurveFilterSectionItemEntity(string key, bool isIncluded)
            : this (new CurveFilterSectionItemStringKeyEntity(key), isIncluded) {}

        public CurveFilterSectionItemEntity(float? key, bool isIncluded)
            : this (new CurveFilterSectionItemFloatKeyEntity(key), isIncluded) {}

        public CurveFilterSectionItemEntity(int? key, bool isIncluded)
            : this (new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded) {}

        public CurveFilterSectionItemEntity(Enum value, bool isIncluded)
            : this (new CurveFilterSectionItemEnumKeyEntity(value), isIncluded) {}

        /// <summary>
        /// Leaves Key null and IsIncluded false.
        /// </summary>
        public CurveFilterSectionItemEntity() {
        }

        public CurveFilterSectionItemKeyEntity Key { get; set; }
        public bool IsIncluded { get; set; }
    }
}
