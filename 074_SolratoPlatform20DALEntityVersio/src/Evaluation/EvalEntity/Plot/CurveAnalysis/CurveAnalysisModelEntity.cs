/*
 * Base for curve analysis models, holding the normalization and relative potency choices.
 * KnownType lets a data contract serializer accept PlaModelEntity and Ec50ModelEntity where this
 * base type is declared.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof(PlaModelEntity))]
    [KnownType(typeof(Ec50ModelEntity))]
    // ReSharper disable once InconsistentNaming
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public NormalizationTypeDal Normalize { get; set; }

        [DataMember]
        public RelativePotencyTypeDal RelativePotencyType { get; set; }
    }
}
