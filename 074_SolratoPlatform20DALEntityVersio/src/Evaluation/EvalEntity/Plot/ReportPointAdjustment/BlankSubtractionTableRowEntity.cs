/*
 * Describes one blank subtraction row. Channel, flow cell, curve selection and ligand identify the
 * curve, alongside a chosen blank and a subtraction type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }

        public short Channel { get; set; }

        public FlowCellTypeDal FlowCell { get; set; }

        public string CurveSelection { get; set; }

        public string Ligand { get; set; }

        /// <summary>
        /// Nullable, so null is a state distinct from blank 0.
        /// </summary>
        public int? SelectedBlank { get; set; }

        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
