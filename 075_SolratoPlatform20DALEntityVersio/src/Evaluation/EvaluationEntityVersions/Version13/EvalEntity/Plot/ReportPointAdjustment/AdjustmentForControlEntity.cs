/*
 * Adjustment for controls: a table of per-curve rows, the report point to view and a
 * concentration-grouping flag. Each row records channel, flow cell, curve and ligand plus a
 * positive and a negative control, each with its fit type, R² and reference-line value.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment
{
	public class AdjustmentForControlEntity : AdjustedModelBaseEntity
	{
		public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
		public string ReportPointForView { get; set; }
		public bool GroupByConcentration { get; set; }
	}

	/// <summary>
	/// Rows is not created here, so it is null until assigned; SelectedRow is a plain int that
	/// nothing here ties to Rows.
	/// </summary>
	public class AdjustmentForControlTableEntity
	{
		public int SelectedRow { get; set; }
		public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
	}

	public class AdjustmentForControlTableRowEntity
	{
		public bool Included { get; set; }
		public short Channel { get; set; }
		/// <summary>
		/// EvaluationCommon.Enums resolves relative to the enclosing namespace, so this name binds
		/// only while the file stays under Version13.EvalEntity.
		/// </summary>
		public EvaluationCommon.Enums.FlowCellTypeDal FlowCell { get; set; }
		public string CurveSelection { get; set; }
		public string Ligand { get; set; }
		public string SelectedReportPoint { get; set; }
		public ListItemControlTypeEntity SelectedPositiveControl { get; set; }
		public EvaluationCommon.Enums.FitTypeDal SelectedPositiveFit { get; set; }
		public float PositiveR2 { get; set; }
		public double PositiveRefLineValue { get; set; }
		public ListItemControlTypeEntity SelectedNegativeControl { get; set; }
		public EvaluationCommon.Enums.FitTypeDal SelectedNegativeFit { get; set; }
		public float NegativeR2 { get; set; }
		public double NegativeRefLineValue { get; set; }
		public string Comment { get; set; }
		public bool UseFitForNegativeControl { get; set; }
	}
}
