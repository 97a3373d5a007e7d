/*
 * Describes one row of the control adjustment table. The row is identified by channel, flow cell,
 * curve selection, ligand and report point, and holds a positive and a negative control, each with
 * its own fit type, R2 and reference line value.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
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
        /// Holds a control choice made of a solution, a control type and an optional concentration,
        /// and is null until set.
        /// </summary>
        public ListItemControlTypeEntity SelectedPositiveControl { get; set; }

        public FitTypeDal SelectedPositiveFit { get; set; }

        /// <summary>
        /// R2 is a float while the reference line value is a double. Widening R2 to double is
        /// exact, but narrowing a double to float rounds.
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
