/*
 * Edited properties of one chip spot, found by run Guid, flow cell and channel: whether it is
 * included, its curve type, its ligand name and a ligand weight that is null when none is given.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit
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
