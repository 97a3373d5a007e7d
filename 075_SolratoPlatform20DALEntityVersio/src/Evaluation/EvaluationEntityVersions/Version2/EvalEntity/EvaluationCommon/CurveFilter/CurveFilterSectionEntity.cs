using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Injection = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Entity containing filter view settings specifically for a single filter kind,
    /// such as filtering by Sample injection or by Primed injection,
    /// or filtering by run.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Created on first read. The data contract serializer skips constructors, so this lazy
        /// getter is the only place the list is created for a deserialized instance.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionEntity" /> class.
        /// </summary>
        /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
        /// <param name="isExpanded">if set to <c>true</c> [is shown].</param>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionEntity" /> class.
        /// </summary>
        /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
        /// <param name="isExpanded">if set to <c>true</c> [is shown].</param>
        /// <param name="injectionTypeAndIndex">The injection type and index.</param>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, Injection.InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionEntity" /> class.
        /// </summary>
        /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
        /// <param name="isExpanded">if set to <c>true</c> [is shown].</param>
        /// <param name="injectionTypeAndIndex">The injection type and index.</param>
        /// <param name="userDefinedVariableKey">The user defined variable key.</param>
        /// <param name="isNumericalUserDefinedVariable">if set to <c>true</c> [is numerical user defined variable].</param>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType,
            bool isExpanded,
            Injection.InjectionTypeAndIndexEntity injectionTypeAndIndex,
            string userDefinedVariableKey,
            bool isNumericalUserDefinedVariable)
        {
            // Every shorter constructor chains here. Omitted arguments become a null injection
            // key, a null variable key and false for the numeric flag.
            CurveFilterSectionType = curveFilterSectionType;
            IsExpanded = isExpanded;
            // A null value marks a section that is not tied to an injection, as
            // IsInjectionCurveFilterSectionEntity reports.
            InjectionTypeAndIndex = injectionTypeAndIndex;
            UserDefinedVariableKey = userDefinedVariableKey;
            IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }

        /// <summary>
        /// Gets or sets the type of the curve filter section.
        /// </summary>
        /// <value>The type of the curve filter section.</value>
        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        /// <summary>
        /// Gets or sets the injection type and index.
        /// </summary>
        /// <value>The injection type and index.</value>
        [DataMember]
        public Injection.InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// Gets a value indicating whether InjectionTypeAndIndex is not null.
        /// </summary>
        /// <value><c>true</c> if this instance is injection curve filter section entity; otherwise, <c>false</c>.</value>
        public bool IsInjectionCurveFilterSectionEntity
        {
            // Computed from InjectionTypeAndIndex and carries no DataMember, so it is never stored
            // and always follows the current key.
            get
            {
                // For example, a run section built with the two-argument constructor returns false
                // here.
                return InjectionTypeAndIndex != null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Gets the filter section items.
        /// </summary>
        /// <value>The filter section items.</value>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // The property has no setter, so callers add to the list and never replace it. It
            // never returns null, even after deserialization.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        /// <summary>
        /// Gets or sets the run.
        /// </summary>
        /// <value>The run.</value>
        [DataMember]
        public Guid Run { get; set; }

        /// <summary>
        /// Gets or sets the user defined variable key.
        /// </summary>
        /// <value>The user defined variable key.</value>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is numerical user defined variable.
        /// </summary>
        /// <value><c>true</c> if this instance is numerical user defined variable; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Gets or sets the preselected filter section items.
        /// </summary>
        /// <value>The preselected FilterSectionItem Keys.</value>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
