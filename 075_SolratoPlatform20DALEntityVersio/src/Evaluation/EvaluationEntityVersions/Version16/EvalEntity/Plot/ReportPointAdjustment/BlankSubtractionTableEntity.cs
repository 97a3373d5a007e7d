/*
 * Table behind blank subtraction: its rows plus an integer selected row, which nothing checks
 * against the row count.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
	public class BlankSubtractionTableEntity
	{
		public int SelectedRow { get; set; }
		public List<BlankSubtractionTableRowEntity> Rows { get; set; }
	}
}
