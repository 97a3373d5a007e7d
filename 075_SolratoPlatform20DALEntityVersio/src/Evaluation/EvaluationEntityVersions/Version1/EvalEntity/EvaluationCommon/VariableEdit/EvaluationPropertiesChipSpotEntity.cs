/*
 * Holds edited properties of one chip spot in a run: flow cell, channel, inclusion, curve type,
 * ligand name and an optional ligand weight, where null means no weight was given.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EvaluationPropertiesChipSpotEntity
    {
        public Guid RunId { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public Int32 Channel { get; set; }
        public Boolean Included { get; set; }
        public SensorgramTypeDal CurveType { get; set; }
        public String Ligand { get; set; }
        public int? LigandWeight { get; set; }
    }
}
