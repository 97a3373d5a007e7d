using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Description of changes made to chipSpot properties
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class EvaluationPropertiesChipSpotEntity
    {
        /// <summary>
        /// The id of the run in which the editing was done
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public Guid RunId { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public FlowCellTypeDal FlowCell { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public int Channel { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public bool Included { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public SensorgramTypeDal CurveType { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public string Ligand { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public int? LigandWeight { get; set; }
    }
}
