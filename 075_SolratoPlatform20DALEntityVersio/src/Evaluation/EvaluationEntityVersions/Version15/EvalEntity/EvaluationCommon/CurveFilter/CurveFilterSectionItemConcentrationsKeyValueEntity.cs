/*
 * Holds the concentrations a filter item stands for, as an array of optional floats, together with
 * their shared unit.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations,
            ConcentrationUnitTypeDal concentrationUnit)
        {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        /// <summary>
        /// The constructor stores the array reference, not a copy, so changes made through the
        /// caller's array show up here. Entries may be null, and so may the array itself.
        /// </summary>
        [DataMember]
        public float?[] Concentrations { get; set; }

        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
