/*
 * Filter item that pairs a key with an include flag. The typed constructors wrap a string, float?,
 * int? or Enum in the matching key subtype through that subtype's public constructor, so
 * IsMissingInjection stays false. To set that flag, build the key with the subtype's factory and
 * pass it to the key constructor.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [Serializable()]
    public class CurveFilterSectionItemEntity
    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }

        public CurveFilterSectionItemEntity(string key, bool isIncluded)
            : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {}

        public CurveFilterSectionItemEntity(float? key, bool isIncluded) 
            : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {}

        public CurveFilterSectionItemEntity(int? key, bool isIncluded)
            : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        { }

        public CurveFilterSectionItemEntity(Enum value, bool isIncluded)
            : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
        { }

        /// <summary>
        /// The parameterless constructor leaves Key null and IsIncluded false.
        /// </summary>
        public CurveFilterSectionItemEntity() { }

        public CurveFilterSectionItemKeyEntity Key { get; set; }

        public Boolean IsIncluded { get; set; }
    }
}
