/*
 * Value part of a concentrations filter key: a nullable concentration array with a single unit.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            // Stores the caller's array reference as is, so later changes to that array show here.
            // Null entries and a null array are both accepted.
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }


        [DataMember]
        public float?[] Concentrations { get; set; }


        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
