/*
 * Holds the normalization type and relative potency type shared by the PLA and EC50 models.
 * KnownType lets the data contract serializer round-trip either subclass wherever this base type
 * is declared.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof(PlaModelEntity))]
    [KnownType(typeof(Ec50ModelEntity))]
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public NormalizationTypeDal Normalize { get; set; }

        [DataMember]
        public RelativePotencyTypeDal RelativePotencyType { get; set; }
    }
}
