/*
 * Describes one curve filter section and the items it includes or excludes. The constructors chain
 * from two to three to five arguments and fill omitted values with null or false. Whether it is an
 * injection section is derived from InjectionTypeAndIndex, and only members marked DataMember take
 * part in data contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Passes null as the variable key and false as the numeric flag, so a section made this
        /// way has no user-defined variable.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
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
        /// Derived, not stored: a section built with the two-argument constructor has null here, so
        /// this reports false.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity => InjectionTypeAndIndex != null;

        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Created on first read, so items can be added without assigning a list first.
        /// </summary>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems => _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());

        /// <summary>
        /// No constructor sets this, so it stays Guid.Empty until assigned.
        /// </summary>
        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
