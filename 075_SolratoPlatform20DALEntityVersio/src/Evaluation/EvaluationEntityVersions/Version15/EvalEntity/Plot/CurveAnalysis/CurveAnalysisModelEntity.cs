/*
 * Data-contract base for curve analysis models, holding the normalization and relative potency
 * type. KnownType lets a member typed as this base carry a PLA or EC50 model through
 * serialization.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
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
