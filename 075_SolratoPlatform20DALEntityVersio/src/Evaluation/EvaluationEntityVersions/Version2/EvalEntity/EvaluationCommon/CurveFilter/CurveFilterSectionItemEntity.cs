using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Contains information whether a specific filter-section-item is selected,
    /// for example, the 45ug/mL char filter check box
    /// </summary>
    public class CurveFilterSectionItemEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
        {
            // Every typed constructor chains here, wrapping the raw value in the matching key
            // type.
            Key = key;
            // The parameterless constructor leaves Key null and IsIncluded false.
            IsIncluded = isIncluded;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemEntity(string key, bool isIncluded)
            : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemEntity(float? key, bool isIncluded)
            : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemEntity(int? key, bool isIncluded)
            : this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemEntity()
        {
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public CurveFilterSectionItemKeyEntity Key { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is included.
        /// </summary>
        /// <value><c>true</c> if this instance is included; otherwise, <c>false</c>.</value>
        public bool IsIncluded { get; set; }
    }
}
