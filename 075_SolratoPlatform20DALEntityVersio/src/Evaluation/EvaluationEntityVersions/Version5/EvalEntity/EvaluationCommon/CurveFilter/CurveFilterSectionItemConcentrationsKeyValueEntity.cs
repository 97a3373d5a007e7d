/*
 * Pairs an array of nullable concentration values with the one unit they share, serialized as a
 * data contract.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContractAttribute]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        /// <summary>
        /// Stores the array reference as given, without copying, so later changes to the caller's
        /// array show up here. A null array and null entries are both accepted.
        /// </summary>
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        [DataMemberAttribute]
        public float?[] Concentrations { get; set; }

        [DataMemberAttribute]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }        
    }
}
