/*
 * Blank subtraction settings and their table, declared together. The settings hold the table, a
 * selected blank sample and a report point for calculation. Each row records a curve, its chosen
 * blank and its subtraction type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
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

    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellEntity FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Nullable, so a row can exist with no blank chosen, unlike the other value fields, which
        /// always hold a value.
        /// </summary>
        public int? SelectedBlank { get; set; }
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
