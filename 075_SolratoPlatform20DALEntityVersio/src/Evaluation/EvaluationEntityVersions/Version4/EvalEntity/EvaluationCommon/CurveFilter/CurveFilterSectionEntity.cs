using System;
using System.Collections.Generic;
// ReSharper disable UnusedAutoPropertyAccessor.Local
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// One section of a curve filter. It is saved by DataContract, so on read-back the constructors
    /// are skipped and only the members below are restored.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionEntity
    {
        #region Fields

        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Used for a section that is neither an injection section nor a user defined variable
        /// section.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded,
            InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        /// <summary>
        /// All the other constructors end here. A null injectionTypeAndIndex makes
        /// IsInjectionCurveFilterSectionEntity false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded,
            InjectionTypeAndIndexEntity injectionTypeAndIndex,
            string userDefinedVariableKey, bool isNumericalUserDefinedVariable)
        {
            CurveFilterSectionType = curveFilterSectionType;
            IsExpanded = isExpanded;
            InjectionTypeAndIndex = injectionTypeAndIndex;
            UserDefinedVariableKey = userDefinedVariableKey;
            IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }

        #endregion Constructor

        #region Properties

        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// Derived and not saved. It is true only when an injection type and index is present.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity => InjectionTypeAndIndex != null;

        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// The list is created on first access, because the constructors do not run on
        /// deserialization. The getter therefore never returns null, even when the stored data
        /// holds no items.
        /// </summary>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems =>
            _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());

        [DataMember]
        public Guid Run { get; set; }

        /// <summary>
        /// Identifies the user defined variable this section is showing. This filter does not store any values, so
        /// no key/value deserialization is needed. 
        /// </summary>
        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        /// <summary>
        /// If true, it identifies the <see cref="UserDefinedVariableKey"/> as numerical. If false, it
        /// identifies the <see cref="UserDefinedVariableKey"/> as text. This information is always needed for
        /// user defined variables, since we cannot reconstruct this from a filter key.
        /// </summary>
        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        #endregion Properties
        
        #region In Memory Only

        /// <summary>
        /// Not a DataMember, so it is lost on save and is null after read-back.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }

        #endregion In Memory Only
    }
}
