/*
 * Shared base of the PLA and EC50 model settings, holding normalization and relative potency type.
 * Listing both subclasses as known types lets a base-typed member hold either one under
 * data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof (PlaModelEntity))]
    [KnownType(typeof (Ec50ModelEntity))]
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public NormalizationTypeDal Normalize { get; set; }
        [DataMember]
        public RelativePotencyTypeDal RelativePotencyType { get; set; }
    }
}
