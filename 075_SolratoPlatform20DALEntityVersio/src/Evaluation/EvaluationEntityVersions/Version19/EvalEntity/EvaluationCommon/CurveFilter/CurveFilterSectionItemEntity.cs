/*
 * Stores one item of a curve filter section as a key and an include flag. Its typed constructors
 * wrap a raw value in the matching key subclass, so callers need not build keys themselves; the
 * key's IsMissingInjection then stays false.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity

    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }

        /// <summary>
        /// Overloads are chosen by argument type: an int such as 5 picks the int? form and an
        /// integer key, 1.5f picks the float? form, and a bare null matches several overloads and
        /// needs a cast.
        /// </summary>
        public CurveFilterSectionItemEntity(string key, bool isIncluded) : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(float? key, bool isIncluded) : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(int? key, bool isIncluded) : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(System.Enum value, bool isIncluded) : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(FlowCellEntity value, bool isIncluded) : this(new CurveFilterSectionItemFlowCellKeyEntity(value), isIncluded)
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
