/*
 * Stores the adjustment-for-control settings: the inherited enable flag, a report point name for
 * the view, and a table of rows. Each row describes one channel and flow cell with its curve
 * selection, ligand and report point. It also holds a positive and a negative control, each with a
 * fit type, an R2 value and a reference line value, plus a comment.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        public string ReportPointForView { get; set; }
    }

    public class AdjustmentForControlTableEntity
    {
        /// <summary>
        /// This is an index into Rows, but nothing ties the two together. Readers should check it
        /// against Rows.Count, and check Rows for null, before indexing.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }

    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }

        public string SelectedPositiveControl { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }

        public string SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }

        public string Comment { get; set; }
    }
}
