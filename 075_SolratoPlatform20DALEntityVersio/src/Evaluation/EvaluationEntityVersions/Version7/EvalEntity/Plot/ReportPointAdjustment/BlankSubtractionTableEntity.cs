/*
 * A table of blank subtraction rows plus the selected row index; Rows is null until set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }

        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
}
