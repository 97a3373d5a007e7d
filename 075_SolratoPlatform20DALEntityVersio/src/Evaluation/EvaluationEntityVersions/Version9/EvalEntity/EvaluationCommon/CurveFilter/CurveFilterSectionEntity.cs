/*
 * Describes one section of a curve filter: its type, whether it is expanded, its items, and, for
 * injection or user-defined variable sections, the injection or variable it belongs to. The
 * shorter constructors forward to the five-argument one, filling the rest with null and false. The
 * items list is created lazily on first read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// Forwards with no injection, which makes IsInjectionCurveFilterSectionEntity false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded) : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Forwards with no user-defined variable key and the numerical flag set to false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex) : this (curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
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

        public bool IsInjectionCurveFilterSectionEntity
        {
            // Derived, not stored: true exactly when InjectionTypeAndIndex is set, so it changes
            // whenever that member does.
            get { return InjectionTypeAndIndex != null; }
        }

        [DataMember]
        public bool IsExpanded { get; set; }

        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // Has no setter, so callers add to the returned list; it is created empty on first
            // read and the same instance is returned afterwards.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        /// <summary>
        /// No constructor sets this, so it is Guid.Empty until assigned.
        /// </summary>
        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }
        
        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }
        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer leaves it out and it is
        /// lost when the section is serialized.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
