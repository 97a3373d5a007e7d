using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// entity class containing the table model and selected report point
    /// </summary>
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        /// <summary>
        /// Table of control adjustment rows. This property and Rows may be null on read.
        /// </summary>
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        /// <summary>
        /// Report point shown in the view. It is separate from the report point each row selects.
        /// </summary>
        public string ReportPointForView { get; set; }
    }

    /// <summary>
    /// entity class containing the table rows and information about the selected row
    /// </summary>
    public class AdjustmentForControlTableEntity
    {
        /// <summary>
        /// Index into Rows for the selected row. Nothing here checks it against the row count.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }

    }

    /// <summary>
    /// entity class containing the information about a table row and settings
    /// </summary>
    public class AdjustmentForControlTableRowEntity
    {
        /// <summary>
        /// Only rows with this flag set take part in the adjustment.
        /// </summary>
        public bool Included { get; set; }
        public short Channel { get; set; }
        public string CurveSelection { get; set; } //Curve Selection
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }

        /// <summary>
        /// Positive control settings. The fit type, R² and reference line value go together as a
        /// set, and the negative block below mirrors them.
        /// </summary>
        public string SelectedPositiveControl { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        /// <summary>
        /// R² is stored as a float, while the reference line value is a double.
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
