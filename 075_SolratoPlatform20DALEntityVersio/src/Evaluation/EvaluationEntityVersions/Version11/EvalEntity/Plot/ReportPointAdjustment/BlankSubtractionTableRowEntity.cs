/*
 * One row of the blank subtraction table: an inclusion flag, the channel and flow cell, curve
 * selection and ligand text, the chosen blank and the subtraction type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableRowEntity
    {        
        public bool Included { get; set; }    

        public short Channel { get; set; }

        public FlowCellTypeDal FlowCell { get; set; }

        public string CurveSelection { get; set; }

        public string Ligand { get; set; }

        /// <summary>
        /// Nullable, so null is a separate state from every int value, including 0.
        /// </summary>
        public int? SelectedBlank { get; set; }

        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }  
    }
}
