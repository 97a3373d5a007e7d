/*
 * Pairs an array of nullable concentrations with one unit that applies to the whole array. The
 * constructor stores the array reference without copying it, so the caller and this entity share
 * one array.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity {
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit) {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        /// <summary>
        /// Single entries may be null, so an array such as {1.5, null, 3} keeps a gap at position
        /// 1.
        /// </summary>
        [DataMember]
        public float?[] Concentrations { get; set; }

        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
