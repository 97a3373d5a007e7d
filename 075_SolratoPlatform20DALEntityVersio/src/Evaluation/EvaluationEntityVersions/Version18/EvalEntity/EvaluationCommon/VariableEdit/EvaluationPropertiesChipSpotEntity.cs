/*
 * An edit to one chip spot of a run, located by flow cell and channel. It holds an inclusion flag,
 * the curve type, a ligand name and a nullable ligand weight.
 */
using System;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;

public class EvaluationPropertiesChipSpotEntity
{
    public Guid RunId { get; set; }
    public FlowCellTypeDal FlowCell { get; set; }
    
    public int Channel { get; set; }
    
    public bool Included { get; set; }
    
    public SensorgramTypeDal CurveType { get; set; }
    
    public string Ligand { get; set; }
    
    public int? LigandWeight { get; set; }
    
}
