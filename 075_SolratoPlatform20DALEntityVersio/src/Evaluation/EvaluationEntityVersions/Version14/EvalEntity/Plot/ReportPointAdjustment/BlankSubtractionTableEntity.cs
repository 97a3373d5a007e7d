/*
 * Blank subtraction table made of rows and an integer selected row; with no constructor, Rows is
 * null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }
        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
}
