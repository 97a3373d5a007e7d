/*
 * Keeps a set of concentrations together with their unit for use as a filter key value. The array
 * is nullable per element, so single entries may be missing; the constructor stores the given
 * array reference as it is.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        [DataMember]
        public float?[] Concentrations { get; set; }

        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
