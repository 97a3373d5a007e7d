/*
 * Stores blank-subtraction settings: a table of rows per channel and curve, each choosing an
 * optional blank and a subtraction type.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
        /// <summary>
        /// Despite its name, this holds an integer rather than a sample-name string.
        /// </summary>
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
        public Int16 Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Nullable, so a row can exist with no blank chosen, which is distinct from a blank at
        /// index or id 0.
        /// </summary>
        public int? SelectedBlank { get; set; }
        public EvaluationCommon.Enums.BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
