/*
 * Table state: the rows and the selected row as an int; nothing ties SelectedRow to the bounds of
 * Rows.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }

        public List<BlankSubtractionTableRowEntity> Rows { get; set; }      
    }
}
