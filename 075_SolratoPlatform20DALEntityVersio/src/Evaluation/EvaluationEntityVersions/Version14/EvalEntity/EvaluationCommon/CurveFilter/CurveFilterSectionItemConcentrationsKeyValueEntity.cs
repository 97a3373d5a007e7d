/*
 * Serializable value that pairs an array of nullable floats with one concentration unit. The
 * constructor assigns the given array reference and the unit directly, so a null array, an empty
 * array or null entries are all kept as passed.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            this.Concentrations = concentrations;
            this.ConcentrationUnit = concentrationUnit;
        }

        [DataMember]
        public float?[] Concentrations { get; set; }
        [DataMember]
        public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
