/*
 * Describes one chip spot edit in a run, found by flow cell and channel. It holds an inclusion
 * flag, a curve type, a ligand name and an optional ligand weight.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EvaluationPropertiesChipSpotEntity
    {
        public Guid RunId { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public bool Included { get; set; }
        public SensorgramTypeDal CurveType { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Nullable, so null stands for "no weight" as distinct from zero.
        /// </summary>
        public int? LigandWeight { get; set; }
    }
}
