namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemConcentrationsKeyValueEntity"/>.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyValueEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemConcentrationsKeyValueEntity"/> class.
        /// </summary>
        /// <param name="concentrations">The concentrations.</param>
        /// <param name="concentrationUnit">The concentration unit.</param>
        public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums.ConcentrationUnitTypeDal concentrationUnit)
        {
            // The array is kept as given, so changes made by the caller afterwards also show here.
            // Single entries may be null, because the element type is nullable.
            this.Concentrations = concentrations;
            this.ConcentrationUnit = concentrationUnit;
        }

        /// <summary>
        /// Gets the concentrations.
        /// </summary>
        /// <value>The concentrations.</value>
        [DataMember]
        public float?[] Concentrations { get; set; }

        /// <summary>
        /// Gets the concentration unit.
        /// </summary>
        /// <value>The concentration unit.</value>
        [DataMember]
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums.ConcentrationUnitTypeDal ConcentrationUnit { get; set; } 
    }
}
