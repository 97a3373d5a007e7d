/*
 * The blank subtraction table: its list of rows and an integer SelectedRow.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    using System.Collections.Generic;

    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }

        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
}
