/*
 * Stores the control adjustment table as a selected row number and a list of rows. Each row holds
 * the settings for one channel and curve selection. Each row keeps matching positive and negative
 * control groups, each with a control name, fit type, R² value and reference line value.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableEntity
    {
        /// <summary>
        /// An int stored apart from Rows; nothing here checks it against the list's bounds, so
        /// readers must handle a value outside the list.
        /// </summary>
        public int SelectedRow { get; set; }

        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }

    public class AdjustmentForControlTableRowEntity
    {
        /// <summary>
        /// Included marks whether the row takes part in the adjustment.
        /// </summary>
        public bool Included { get; set; }

        public short Channel { get; set; }

        public string CurveSelection { get; set; }

        public string Ligand { get; set; }

        public string SelectedReportPoint { get; set; }

        public string SelectedPositiveControl { get; set; }

        public FitTypeDal SelectedPositiveFit { get; set; }

        /// <summary>
        /// R² values are stored as float while reference line values are double, so the two lose
        /// precision differently.
        /// </summary>
        public float PositiveR2 { get; set; }

        public double PositiveRefLineValue { get; set; }

        public string SelectedNegativeControl { get; set; }

        public FitTypeDal SelectedNegativeFit { get; set; }

        public float NegativeR2 { get; set; }

        public double NegativeRefLineValue { get; set; }

        public string Comment { get; set; }
    }
}
