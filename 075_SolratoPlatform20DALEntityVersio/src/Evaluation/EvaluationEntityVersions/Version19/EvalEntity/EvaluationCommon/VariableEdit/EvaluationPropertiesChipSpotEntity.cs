/*
 * Edited properties of one chip spot, located by run Guid, flow cell and channel, covering
 * inclusion and use flags, curve type, ligand and its weight, and immobilization level.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EvaluationPropertiesChipSpotEntity
    {
        public Guid RunId { get; set; }

        public FlowCellEntity FlowCell { get; set; }

        public int Channel { get; set; }

        public bool Included { get; set; }

        public SensorgramTypeDal CurveType { get; set; }

        public string Ligand { get; set; }

        /// <summary>
        /// Ligand weight and immobilization level are nullable, so null marks an absent value as
        /// distinct from zero.
        /// </summary>
        public int? LigandWeight { get; set; }

        public double? ImmobilizationLevel { get; set; }

        public bool IsEditedImmobilizationLevelAvailable { get; set; }

        public bool IsUsed { get; set; }
    }
}
