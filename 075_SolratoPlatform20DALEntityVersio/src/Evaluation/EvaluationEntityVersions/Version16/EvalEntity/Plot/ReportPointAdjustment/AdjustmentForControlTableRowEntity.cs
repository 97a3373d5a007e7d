/*
 * One row of the control adjustment table, identified by channel and flow cell, with curve
 * selection, ligand and report point text. It holds a positive and a negative side, each with a
 * selected control, a fit type, an R2 and a reference line value.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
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
        /// R2 values are stored as float while reference line values are double, so moving a value
        /// between the two can lose precision.
        /// </summary>
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }
        public ListItemControlTypeEntity SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Only the negative side has a use-fit flag; the positive side has no counterpart.
        /// </summary>
        public bool UseFitForNegativeControl { get; set; }
    }
}
