/*
 * Edit of one chip spot, keyed by run, flow cell and channel, holding whether it is included, its
 * curve type, its ligand and an optional ligand weight.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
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
        /// Null when no ligand weight is given.
        /// </summary>
        public int? LigandWeight { get; set; }
    }
}
