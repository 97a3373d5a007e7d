/*
 * Blank-subtraction adjustment: a table of per-curve rows, a selected blank sample index and the
 * report point used for calculation.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment
{
	public class BlankSubtractionEntity : AdjustedModelBaseEntity
	{
		public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
		public int SelectedBlankSampleName { get; set; }
		public string ReportPointForCalculation { get; set; }
	}

	public class BlankSubtractionTableEntity
	{
		public int SelectedRow { get; set; }
		public List<BlankSubtractionTableRowEntity> Rows { get; set; }
	}

	/// <summary>
	/// Each row names channel, flow cell, curve and ligand and picks a subtraction type;
	/// SelectedBlank is nullable, so a row may have no blank chosen.
	/// </summary>
	public class BlankSubtractionTableRowEntity
	{
		public bool Included { get; set; }
		public short Channel { get; set; }
		public EvaluationCommon.Enums.FlowCellTypeDal FlowCell { get; set; }
		public string CurveSelection { get; set; }
		public string Ligand { get; set; }
		public int? SelectedBlank { get; set; }
		public EvaluationCommon.Enums.BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
	}
}
