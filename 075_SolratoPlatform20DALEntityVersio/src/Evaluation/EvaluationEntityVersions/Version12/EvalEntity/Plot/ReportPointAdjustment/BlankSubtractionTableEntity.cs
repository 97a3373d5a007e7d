/*
 * Holds the blank subtraction table: a selected row and rows that each give a channel, flow cell,
 * curve selection, ligand, an optional blank and a subtraction type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        /// <summary>
        /// Nothing here keeps SelectedRow within Rows, which starts null.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }

    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// SelectedBlank is nullable, so a row may have no blank chosen; check HasValue before
        /// reading it.
        /// </summary>
        public int? SelectedBlank { get; set; }
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
