/*
 * Edited properties of one chip spot, located by run Guid, flow cell and channel: inclusion, curve
 * type, ligand name and an optional ligand weight.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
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
        /// Nullable, so an unset weight stays distinct from a weight of zero.
        /// </summary>
        public int? LigandWeight { get; set; }
    }
}
