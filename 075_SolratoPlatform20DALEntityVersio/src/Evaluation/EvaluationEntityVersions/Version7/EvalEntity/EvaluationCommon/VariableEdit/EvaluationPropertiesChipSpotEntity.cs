/*
 * Edit record for one chip spot, located by run Guid, flow cell and channel, holding its inclusion
 * flag, curve type and ligand.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EvaluationPropertiesChipSpotEntity
    {
        public System.Guid RunId { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public bool Included { get; set; }
        public SensorgramTypeDal CurveType { get; set; }
        public string Ligand { get; set; }

        /// <summary>
        /// Nullable, so null means no ligand weight is set, which is distinct from a weight of
        /// zero.
        /// </summary>
        public int? LigandWeight { get; set; }
    }
}
