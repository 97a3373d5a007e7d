/*
 * Describes one section of a curve filter and the key types its items can use. A section records
 * its section type, its expanded state, an optional injection reference, an optional user-defined
 * variable key and a numeric flag. The two shorter constructors chain into the five-argument one
 * and pass null and false for the values they omit. Each of the two key subclasses, boolean and
 * concentrations, has a static factory that also sets IsMissingInjection on the base key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Only members marked DataMember take part in data contract serialization, so
    /// IsInjectionCurveFilterSectionEntity and PreselectedFilterSectionItemKeys are not written.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionEntity
    {
        /// <summary>
        /// Created by the FilterSectionItems getter and null until that getter is first read.
        /// </summary>
        private List<CurveFilterSectionItemEntity> _filterSectionItems;

        /// <summary>
        /// Builds a section with no injection reference, so IsInjectionCurveFilterSectionEntity is
        /// false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
            : this(curveFilterSectionType, isExpanded, null)
        {
        }

        /// <summary>
        /// Leaves UserDefinedVariableKey null and IsNumericalUserDefinedVariable false.
        /// </summary>
        public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
            : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
        {
        }

        public CurveFilterSectionEntity(
            CurveFilterSectionType curveFilterSectionType, bool isExpanded, 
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
        /// Computed, not stored: it is true exactly when InjectionTypeAndIndex is non-null, so
        /// setting that property to null turns this into a non-injection section.
        /// </summary>
        public bool IsInjectionCurveFilterSectionEntity
        {
            get { return InjectionTypeAndIndex != null; }
        }

        [DataMember]
        public bool IsExpanded { get; set; }

        [DataMember]
        public List<CurveFilterSectionItemEntity> FilterSectionItems
        {
            // Creates and caches an empty list on first read; there is no setter, so callers add
            // items to the list they get back.
            get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
        }

        [DataMember]
        public Guid Run
        {
            get;
            set;
        }

        /// <summary>
        /// needed for CurveFilterSectionType.UserDefinedVariable or else null
        /// </summary>
        [DataMember]
        public string UserDefinedVariableKey
        {
            get; set;
        }

        /// <summary>
        /// needed for CurveFilterSectionType.UserDefinedVariable which should be filtered with a min-max
        /// </summary>
        [DataMember]
        public bool IsNumericalUserDefinedVariable
        {
            get; set;
        }

        /// <summary>
        /// Has no DataMember attribute, so it is left out of serialization and stays null unless
        /// set.
        /// </summary>
        public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }
    }

    [DataContract]
    public class CurveFilterSectionItemBooleanKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public bool Value { get; set; }

        public CurveFilterSectionItemBooleanKeyEntity(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Sets IsMissingInjection through an object initializer after the constructor runs; the
        /// plain constructor leaves it unset.
        /// </summary>
        public static CurveFilterSectionItemBooleanKeyEntity CreateCurveFilterSectionItemBooleanKeyEntity(bool value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemBooleanKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }
    }

    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Private, so code outside this class must use the static factory, which also sets
        /// IsMissingInjection.
        /// </summary>
        private CurveFilterSectionItemConcentrationsKeyEntity(
            CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(
            CurveFilterSectionItemConcentrationsKeyValueEntity value,
            bool isMissingInjection)
        {
            return new CurveFilterSectionItemConcentrationsKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
