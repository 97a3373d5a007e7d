namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    using System;
    using Enums;

    /// <summary>
    /// Entity containing info about changes chip spot data
    /// </summary>
    public class EvaluationPropertiesChipSpotEntity
    {
        // Run guid
        public Guid RunId { get; set; }
        // Flow cell type usually 1-4
        public FlowCellTypeDal FlowCell { get; set; }
        // Channel (1 or 2)
        public int Channel { get; set; }
        // Is channel included in evaluation or not
        public bool Included { get; set; } 
        // Curve type
        public SensorgramTypeDal CurveType { get; set; }
        // Ligand name
        public string Ligand { get; set; }
        // Molecular weight of ligand
        public Int32? LigandWeight { get; set; }
    }
}
