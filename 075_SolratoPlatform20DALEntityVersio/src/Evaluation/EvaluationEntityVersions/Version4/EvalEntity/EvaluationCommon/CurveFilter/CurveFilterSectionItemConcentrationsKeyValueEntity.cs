/*
 * A serializable value that pairs an array of optional concentrations with their unit.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// The data contract serializer does not run this constructor when reading, so a deserialized
    /// instance gets both members only from the stored data.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        #region Constructor
        /// <summary>
        /// Keeps the caller's array reference, so later changes to that array show through; the
        /// float? element type allows null entries.
        /// </summary>
        public CurveFilterSectionItemConcentrationsKeyValueEntity(
            float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
        {
            Concentrations = concentrations;
            ConcentrationUnit = concentrationUnit;
        }
        #endregion Constructor

        #region Properties
        [DataMember] public float?[] Concentrations { get; set; }

        [DataMember] public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }
        #endregion Properties
    }
}
