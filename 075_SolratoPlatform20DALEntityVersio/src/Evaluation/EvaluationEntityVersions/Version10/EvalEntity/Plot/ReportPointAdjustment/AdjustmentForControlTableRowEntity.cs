/*
 * Holds one row of the adjustment-for-control table: the channel, flow cell, curve selection and
 * ligand the row covers, with positive and negative control settings that mirror each other field
 * for field.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }
        /// <summary>
        /// No constructor sets either control object, so SelectedPositiveControl and
        /// SelectedNegativeControl both start null.
        /// </summary>
        public ListItemControlTypeEntity SelectedPositiveControl { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        /// <summary>
        /// The R2 values are stored as float, while the reference line values beside them are
        /// double.
        /// </summary>
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }
        public ListItemControlTypeEntity SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Applies only to the negative side; the positive control has no matching flag.
        /// </summary>
        public bool UseFitForNegativeControl { get; set; }
    }
}
