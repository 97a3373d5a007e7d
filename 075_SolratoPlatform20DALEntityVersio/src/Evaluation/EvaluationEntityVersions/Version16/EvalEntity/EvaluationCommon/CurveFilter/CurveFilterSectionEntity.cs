namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionEntity"/>.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// The filter section item entities.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionEntity" /> class.
        /// </summary>
        /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
        /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionEntity" /> class.
        /// </summary>
        /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
        /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
        /// <param name="injectionTypeAndIndex">Index of the injection.</param>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionEntity"/> class.
        /// </summary>
        /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
        /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
        /// <param name="injectionTypeAndIndex">Index of the injection.</param>
        /// <param name="userDefinedVariableKey">The user defined variable key.</param>
        /// <param name="isNumericalUserDefinedVariable">if set to <c>true</c> [is numerical user defined variable].</param>
        public CurveFilterSectionEntity(
            CurveFilterSectionType curveFilterSectionType,
            bool isExpanded, 
            InjectionTypeAndIndexEntity injectionTypeAndIndex,
            string userDefinedVariableKey,
            bool isNumericalUserDefinedVariable)
        {
            // The two shorter constructors chain to this one, passing null for the injection and
            // the variable key and false for the numeric flag. A section built without an
            // injection therefore counts as a non-injection section.
            this.CurveFilterSectionType = curveFilterSectionType;
            this.IsExpanded = isExpanded;
            // The injection passed here decides IsInjectionCurveFilterSectionEntity, because that
            // property only checks this member for null.
            this.InjectionTypeAndIndex = injectionTypeAndIndex;
            this.UserDefinedVariableKey = userDefinedVariableKey;
            this.IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }

        /// <summary>
        /// Gets the type of the curve filter section.
        /// </summary>
        /// <value>The type of the curve filter section.</value>
        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        /// <summary>
        /// Gets the injection type and index.
        /// </summary>
        /// <value>The injection type and index.</value>
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is injection curve filter section entity.
        /// </summary>
        /// <value><c>true</c> if this instance is injection curve filter section entity; otherwise, <c>false</c>.</value>
        public bool IsInjectionCurveFilterSectionEntity
        {
            get
            {
                // This value is derived and has no DataMember, so it is recomputed from
                // InjectionTypeAndIndex after reading and is never stored on its own.
                return this.InjectionTypeAndIndex != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Gets the filter section item entities.
        /// </summary>
        /// <value>The filter section item entities.</value>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            get
            {
                // The property has no setter, so callers can only change the contents of the list.
                // It is created the first time it is read, which means it is never null even when
                // it was never filled.
                return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());
            }
        }

        /// <summary>
        /// Gets or sets the run.
        /// </summary>
        [DataMember]
        public Guid Run { get; set; }

        /// <summary>
        /// Gets or sets the user defined variable key to easily create the filtering.
        /// </summary>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a numerical user defined variable to easily create the filtering.
        /// </summary>
        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Gets or sets the preselected filter section item keys (in case of user defined variable).
        /// </summary>
        /// <value>The preselected filter section item keys.</value>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
