/*
 * Settings for adjusting report points against positive and negative controls. The entity inherits
 * the UseAdjustments flag and holds a table in which each row pairs a channel and curve selection
 * with a chosen positive and negative control, fit type, R2 value and reference-line value.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
    	public string ReportPointForView { get; set; }
    }

    public class AdjustmentForControlTableEntity
    {
        /// <summary>
        /// SelectedRow is a plain integer index, and nothing here checks it against Rows.Count.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }

    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        
        public string SelectedReportPoint { get; set; }

        /// <summary>
        /// The positive and negative controls each have the same four fields: control, fit type, R2
        /// and reference-line value.
        /// </summary>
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
