/*
 * Defines a filter item key whose value is a set of concentrations together with their unit. The
 * key class can only be built through its static factory, which also sets the missing-injection
 * flag inherited from the base key.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Private, so instances come only from the factory below. The factory can set
        /// IsMissingInjection because the base setter is internal to this assembly.
        /// </summary>
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemConcentrationsKeyEntity(value){IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }


    /// <summary>
    /// Value object for the key: the concentration array and the unit it is expressed in.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        /// <summary>
        /// Entries are nullable, so one position in the array can hold no concentration.
        /// </summary>
        [DataMember]
        public float?[] Concentrations { get; set; }

        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
