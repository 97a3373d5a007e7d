using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// This entity holds the base model setting for a curve analysis.
    /// </summary>
    /// <remarks>
    /// Version changed.
    /// </remarks>
    [DataContract]
    [KnownType(typeof(PlaModelEntity))]
    [KnownType(typeof(Ec50ModelEntity))]
    public class CurveAnalysisModelEntity
    {
        /// <summary>
        /// Gets or sets the Normalization type.
        /// </summary>
        [DataMember]
        public NormalizationTypeDal Normalize { get; set; }


        /// <summary>
        /// Gets or sets the relative potency type.
        /// </summary>
        [DataMember]
        public RelativePotencyTypeDal RelativePotencyType { get; set; }
    }
}
