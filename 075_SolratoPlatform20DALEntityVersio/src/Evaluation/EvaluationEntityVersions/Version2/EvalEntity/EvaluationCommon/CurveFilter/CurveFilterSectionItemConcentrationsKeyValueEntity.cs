/*
 * Serializable key value pairing an array of nullable concentrations with one shared unit, so a
 * curve filter item can name several concentrations at once.
 */
using System.Runtime.Serialization;
using Enums = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Only the two DataMember properties are written; the data contract serializer does not run
    /// this constructor on reading, so both come from the stored data.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemConcentrationsKeyValueEntity" /> class.
        /// </summary>
        /// <param name="concentrations">The concentrations.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, Enums.ConcentrationUnitTypeDal concentrationUnit)
        {
            // Keeps the caller's array reference, so later changes to that array show here.
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }

        [DataMember]
        public float?[] Concentrations { get; set; }

        [DataMember]
        public Enums.ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
    }
}
