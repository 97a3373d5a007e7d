/*
 * Pairs a filter key with an include flag. The typed constructors wrap a string, float or int
 * value in the matching key class and then chain to the main constructor.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter
{
    public class CurveFilterSectionItemEntity
    {
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            Key = key;
            IsIncluded = isIncluded;
        }
        
        /// <summary>
        /// A bare null argument is ambiguous among the string, float? and int? overloads and will
        /// not compile without a cast. A null string that has been cast still produces a key
        /// object.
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

        /// <summary>
        /// Leaves Key null and IsIncluded false until they are set.
        /// </summary>
        public CurveFilterSectionItemEntity()
        {
        }

        public CurveFilterSectionItemKeyEntity Key { get; set; }

        public bool IsIncluded { get; set; }
    }
}
