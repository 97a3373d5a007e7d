/*
 * One entry of a curve filter section: a typed key and an include flag. The convenience
 * constructors wrap a raw string, float?, int? or Enum in the matching key entity and then
 * delegate to the main constructor.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
        #region Constructors

        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }

        public CurveFilterSectionItemEntity(string key, bool isIncluded)
            : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(float? key, bool isIncluded)
            : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// An int argument binds here rather than to the float? overload, so passing 3 gives an
        /// integer key and passing 3f gives a float key. A bare null matches several overloads and
        /// needs a cast.
        /// </summary>
        public CurveFilterSectionItemEntity(int? key, bool isIncluded)
            : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        {
        }

        public CurveFilterSectionItemEntity(Enum value, bool isIncluded)
            : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
        {
        }

        /// <summary>
        /// Leaves Key null and IsIncluded false.
        /// </summary>
        public CurveFilterSectionItemEntity()
        {
        }

        #endregion Constructors
        
        #region Properties

        public CurveFilterSectionItemKeyEntity Key { get; set; }

        public bool IsIncluded { get; set; }

        #endregion Properties
    }
}
