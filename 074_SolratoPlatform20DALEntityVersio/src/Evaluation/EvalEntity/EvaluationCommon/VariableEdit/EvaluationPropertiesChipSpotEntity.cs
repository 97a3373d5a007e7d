using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Evaluation Properties Chip Spot Entity. Handles edited evaluation chip spot information
    /// </summary>
    public class EvaluationPropertiesChipSpotEntity
    {
        /// <summary>
        /// Gets or sets runId.
        /// </summary>
        public Guid RunId { get; set; }
        /// <summary>
        /// Gets or sets flowCell.
        /// </summary>
        public FlowCellTypeDal FlowCell { get; set; }
        /// <summary>
        /// Gets or sets channel.
        /// </summary>
        public int Channel { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether included.
        /// </summary>
        public bool Included { get; set; }
        /// <summary>
        /// Gets or sets curveType.
        /// </summary>
        public SensorgramTypeDal CurveType { get; set; }
        /// <summary>
        /// Gets or sets ligand.
        /// </summary>
        public string Ligand { get; set; }
        /// <summary>
        /// Gets or sets ligandWeight.
        /// </summary>
        public int? LigandWeight { get; set; }
    }
}
