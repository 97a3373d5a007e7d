/*
 * Edit record for one chip spot, located by run, flow cell and channel, holding an include flag,
 * curve type, ligand text and an optional ligand weight.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit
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
        /// Nullable, so null stands for no weight given.
        /// </summary>
        public int? LigandWeight { get; set; }
    }
}
