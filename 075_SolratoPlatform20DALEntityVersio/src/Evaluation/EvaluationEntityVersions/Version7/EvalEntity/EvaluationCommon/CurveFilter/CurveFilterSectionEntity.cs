/*
 * Data contract for one curve filter section: its type, an optional injection reference or
 * user-defined variable key, an expanded flag, a run id and the section's items. The shorter
 * constructors chain to the five-argument one, passing null for any omitted reference and false
 * for the numeric flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded) :
            this(curveFilterSectionType, isExpanded, null, null, false)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex) :
            this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }


        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex, string userDefinedVariableKey, bool isNumericalUserDefinedVariable)
        {
            CurveFilterSectionType = curveFilterSectionType;
            IsExpanded = isExpanded;
            InjectionTypeAndIndex = injectionTypeAndIndex;
            UserDefinedVariableKey = userDefinedVariableKey;
            IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
        }


        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// Derived rather than stored: true exactly when an injection type and index is present, so
        /// the two-argument constructor yields false.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity => InjectionTypeAndIndex != null;

        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Get-only with a lazily created backing list, so the list exists whenever it is read.
        /// Items are changed by adding to this list; the list itself cannot be replaced.
        /// </summary>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems => _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());

        /// <summary>
        /// No constructor sets this, so it stays Guid.Empty unless assigned.
        /// </summary>
        [DataMember]
        public Guid Run { get; set; }


        [DataMember]
        public string UserDefinedVariableKey { get; set; }


        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }


        /// <summary>
        /// Has no DataMember attribute, so it is outside the data contract and is not serialized.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }

        private List<CurveFilterSectionItemEntity> _filterSectionItems;
    }
}
