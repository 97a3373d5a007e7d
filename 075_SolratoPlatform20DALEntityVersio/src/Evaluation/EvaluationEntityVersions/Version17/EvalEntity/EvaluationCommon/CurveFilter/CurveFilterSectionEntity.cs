/*
 * Describes one curve filter section: its section type, an optional injection reference, an
 * optional user-defined variable key and the items it filters. The three constructors chain down
 * to the five-argument one, so every construction path assigns all five constructor-set members.
 * The shorter forms pass null for the injection and the variable key, and false for the numeric
 * flag.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    [DataContract]
    public class CurveFilterSectionEntity {
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null) {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false) {
        }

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

        [DataMember]
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

        /// <summary>
        /// Computed from InjectionTypeAndIndex on every read and has no DataMember, so it is never
        /// stored. A section built with the two-argument constructor reports false.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity {
            get { return InjectionTypeAndIndex != null; }
        }

        [DataMember]
        public bool IsExpanded { get; set; }

        private List<CurveFilterSectionItemEntity> _filterSectionItems;
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems {
            // Created lazily, so a null backing field still reads as an empty list. This covers
            // the case of a data-contract serializer, which skips constructors.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Has no DataMember, so it is left out when the entity passes through a data-contract
        /// serializer.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
