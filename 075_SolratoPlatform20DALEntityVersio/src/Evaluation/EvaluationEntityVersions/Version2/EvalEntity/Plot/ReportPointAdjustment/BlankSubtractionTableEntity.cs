/*
 * The blank-subtraction table, holding its rows and the selected row as an int.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }
        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
}
