/*
 * Stores adjustment-for-control settings. The table holds one row per channel and curve selection,
 * with positive and negative control choices, fit types, R² values and reference-line values.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.ReportPointAdjustment {
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        public string ReportPointForView { get; set; }
    }

    public class AdjustmentForControlTableEntity
    {
        /// <summary>
        /// Index of the selected row; nothing here ties it to the bounds of Rows.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }

    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        /// <summary>
        /// A 16-bit integer channel number.
        /// </summary>
        public Int16 Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }
        public string SelectedPositiveControl { get; set; }
        public EvaluationCommon.Enums.FitTypeDal SelectedPositiveFit { get; set; }
        /// <summary>
        /// Stored as a float, while the matching reference-line value is a double.
        /// </summary>
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }
        public string SelectedNegativeControl { get; set; }
        public EvaluationCommon.Enums.FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        public string Comment { get; set; }
    }
}
