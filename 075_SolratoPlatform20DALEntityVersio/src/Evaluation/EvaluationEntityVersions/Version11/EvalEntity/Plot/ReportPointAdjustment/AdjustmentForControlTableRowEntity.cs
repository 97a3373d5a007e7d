/*
 * Describes one row of the control-adjustment table. It records the channel and flow cell the row
 * covers and the chosen report point. It also holds a positive and a negative control, each with
 * its own fit type, R2 and reference-line value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }
        public ListItemControlTypeEntity SelectedPositiveControl { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        /// <summary>
        /// R2 values are stored as float while reference-line values are double, so the two are
        /// kept at different precisions.
        /// </summary>
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }
        public ListItemControlTypeEntity SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        public string Comment { get; set; }

        public bool UseFitForNegativeControl { get; set; }
    }
}
