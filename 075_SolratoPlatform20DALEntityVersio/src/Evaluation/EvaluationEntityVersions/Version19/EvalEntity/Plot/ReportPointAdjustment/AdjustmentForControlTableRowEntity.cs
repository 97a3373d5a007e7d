/*
 * One curve row of the control-adjustment table: an inclusion flag, channel, flow cell, curve
 * selection, ligand, report point and comment, plus matching positive and negative control
 * settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellEntity FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// The positive and negative sides mirror each other, each with a control, a fit type, an
        /// R² and a reference line value.
        /// </summary>
        public ListItemControlTypeEntity SelectedPositiveControl { get; set; }
        public string SelectedReportPoint { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        /// <summary>
        /// R² values are float while reference line values are double, so R² keeps only about seven
        /// significant digits.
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
