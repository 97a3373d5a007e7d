/*
 * Holds one chip spot edit, located by run, flow cell and channel, with its inclusion flag, curve
 * type and ligand. LigandWeight is nullable, so a missing weight stays distinct from a weight of
 * zero.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit
{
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
}
