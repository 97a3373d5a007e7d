/*
 * One row of the blank subtraction table, identifying the curve by channel, flow cell, curve
 * selection and ligand, with an inclusion flag and a subtraction type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// This is nullable, so a row can record that no blank is selected, which stays distinct
        /// from blank 0.
        /// </summary>
        public int? SelectedBlank { get; set; }
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
