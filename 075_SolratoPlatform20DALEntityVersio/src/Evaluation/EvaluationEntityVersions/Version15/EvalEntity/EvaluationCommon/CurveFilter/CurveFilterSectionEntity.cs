/*
 * Describes one section of the curve filter: its kind, whether it is expanded, and its included or
 * excluded items. A section can optionally be tied to an injection, a run or a user-defined
 * variable. The constructors chain downward, each shorter one passing null or false for the
 * parameters it lacks to the five-parameter constructor. Only DataMember members are serialized,
 * so the derived injection flag and the preselected keys are not saved.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Backing list for FilterSectionItems; no constructor sets it, and it is created lazily on
        /// first read.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// Yields a section with no injection, no user-defined variable key and a non-numerical
        /// flag, so IsInjectionCurveFilterSectionEntity is false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType,
            bool isExpanded,
            InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        /// <summary>
        /// The only constructor that assigns fields; the other two reach it with null for the
        /// missing references and false for the numerical flag. Run is set by none of them.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType,
            bool isExpanded,
            InjectionTypeAndIndexEntity injectionTypeAndIndex,
            string userDefinedVariableKey,
            bool isNumericalUserDefinedVariable)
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
        /// Derived from InjectionTypeAndIndex rather than stored: setting that reference to null
        /// turns the flag off, and setting any value turns it on.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity
        {
            get => InjectionTypeAndIndex != null;
        }

        [DataMember]
        public bool IsExpanded { get; set; }

        /// <summary>
        /// There is no setter, so items are added to or removed from the returned list itself.
        /// </summary>
        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // Never returns null: the first read creates an empty list and stores it, and every
            // later read returns that same list.
            get => _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>());
        }

        [DataMember]
        public Guid Run { get; set; }

        [DataMember]
        public string UserDefinedVariableKey { get; set; }

        [DataMember]
        public bool IsNumericalUserDefinedVariable { get; set; }

        /// <summary>
        /// Not a DataMember, so it is lost on serialization; it accepts any sequence, and a lazily
        /// evaluated one is enumerated each time it is read.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }
}
