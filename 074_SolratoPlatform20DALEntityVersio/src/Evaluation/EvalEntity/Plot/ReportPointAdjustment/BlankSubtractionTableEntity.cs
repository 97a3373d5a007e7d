/*
 * Holds the blank subtraction rows and a selected row index, laid out like the control adjustment
 * table.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }

        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
}
