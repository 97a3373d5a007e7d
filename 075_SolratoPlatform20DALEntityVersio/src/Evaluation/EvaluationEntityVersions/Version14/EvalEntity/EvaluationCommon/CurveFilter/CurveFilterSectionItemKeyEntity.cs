/*
 * Abstract base of the filter item keys. Its KnownType list names the five key subtypes that
 * DataContractSerializer accepts wherever this base type is declared.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
	[KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The setter is internal, so code outside this assembly can only read the flag.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
