/*
 * One curve filter item: a typed key plus an included flag.
 */
using System;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }


        /// <summary>
        /// The string, float, int and enum overloads wrap the raw value in the matching key
        /// subclass and leave IsMissingInjection false. For example, an int argument 5 binds to the
        /// int? overload and produces an integer key with Value 5.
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


        public CurveFilterSectionItemEntity(Enum value, bool isIncluded) : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
        {
        }


        /// <summary>
        /// Leaves Key null and IsIncluded false.
        /// </summary>
        public CurveFilterSectionItemEntity() { }


        public CurveFilterSectionItemKeyEntity Key { get; set; }
        public bool IsIncluded { get; set; }
    }
}
