/*
 * Report point adjustment settings for a plot, built as a tree of entities that each inherit a
 * UseAdjustments flag from AdjustedModelBaseEntity. ReportPointAdjustmentEntity holds the blank
 * subtraction, molecular weight, capture and control adjustments, plus the response type to
 * adjust. Blank subtraction and control adjustment each keep a table of rows per channel and flow
 * cell, with the index of the selected row. Control rows describe a positive and a negative
 * control with their fits, R² values and reference lines.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment
{
	/// <summary>
	/// The inherited UseAdjustments sits beside the flag of each child, so the top level and every
	/// child adjustment carry separate on/off states.
	/// </summary>
	public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
	{
		/// <summary>
		/// Child-Entities
		/// </summary>
		public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
		/// <summary>
		/// The molecular weight and capture adjustments store only the base on/off flag and no
		/// other settings.
		/// </summary>
		public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
		public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
		public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }

		/// <summary>
		/// Properties
		/// </summary>
		public AdjustmentResponseTypeDal AdjustmentResponseType { get; set; }
	}


	public class AdjustedModelBaseEntity
	{
		public bool UseAdjustments { get; set; }

	}

	#region blank subtraction
	public class BlankSubtractionEntity : AdjustedModelBaseEntity
	{
		/// <summary>
		/// Child-Entities
		/// </summary>
		public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

		/// <summary>
		/// Properties
		/// </summary>
		public int SelectedBlankSampleName { get; set; }
		public string ReportPointForCalculation { get; set; }
		
	}

	/// <summary>
	/// Blank subtraction: stored settings
	/// </summary>
	public class BlankSubtractionTableEntity
	{
		public int SelectedRow { get; set; }
		/// <summary>
		/// No constructor creates Rows, so it is null until assigned, and nothing here ties
		/// SelectedRow to the range of Rows.
		/// </summary>
		public List<BlankSubtractionTableRowEntity> Rows { get; set; }
	}

	public class BlankSubtractionTableRowEntity
	{
		/// <summary>
		/// Properties
		/// </summary>
		public bool Included { get; set; }
		public short Channel { get; set; }
		public FlowCellTypeDal FlowCell { get; set; }
		public string CurveSelection { get; set; }
		public string Ligand { get; set; }
		/// <summary>
		/// Nullable, unlike the other row fields, so a row can store no blank selection at all.
		/// </summary>
		public int? SelectedBlank { get; set; }
		public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }

	} 
	#endregion

	#region adjustment for controls

	/// <summary>
	/// Control adjustment keeps its row table, the report point used for viewing, and whether rows
	/// are grouped by concentration.
	/// </summary>
	public class AdjustmentForControlEntity : AdjustedModelBaseEntity
	{
		/// <summary>
		/// Child-Entity
		/// </summary>
		public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
		
		/// <summary>
		/// Properties
		/// </summary>
		public string ReportPointForView { get; set; }
		public bool GroupByConcentration { get; set; }
	}

	public class AdjustmentForControlTableEntity
	{
		public int SelectedRow { get; set; }
		public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
	}

    /// <summary>
    /// Each row pairs a positive and a negative control, each with its own fit type, R² and
    /// reference line value. It also has a free comment and a flag for using a fit for the negative
    /// control.
    /// </summary>
    public class AdjustmentForControlTableRowEntity
	{
		/// <summary>
		/// Properties
		/// </summary>
		public bool Included { get; set; }
		public short Channel { get; set; }
		public FlowCellTypeDal FlowCell { get; set; }
		public string CurveSelection { get; set; }
		public string Ligand { get; set; }
		public string SelectedReportPoint { get; set; }
		public ListItemControlTypeEntity SelectedPositiveControl { get; set; }
		public FitTypeDal SelectedPositiveFit { get; set; }
		public float PositiveR2 { get; set; }
		public double PositiveRefLineValue { get; set; }
        public ListItemControlTypeEntity SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
		public float NegativeR2 { get; set; }
		public double NegativeRefLineValue { get; set; }
		public string Comment { get; set; }
		public bool UseFitForNegativeControl { get; set; }
	}

    #endregion

    /// <summary>
    /// A control choice made of a solution name, a control type and a concentration. The nullable
    /// float lets the concentration be absent, unlike the plain float in
    /// BlankDefinitionTypeKeyEntity.
    /// </summary>
    public class ListItemControlTypeEntity
    {
		public string Solution { get; set; }
		public ReportPointControlTypeDal ControlType { get; set; }
		public float? Concentration { get; set; }
	}

}
