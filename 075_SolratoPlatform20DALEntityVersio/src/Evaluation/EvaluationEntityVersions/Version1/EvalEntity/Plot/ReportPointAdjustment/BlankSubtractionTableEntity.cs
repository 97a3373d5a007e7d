/*
 * Stores the blank subtraction table as a selected row number and a list of rows. Each row holds
 * one channel and curve selection, its inclusion flag, the chosen blank and the subtraction type.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableEntity
    {
        public int SelectedRow { get; set; }

        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }

    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }

        public short Channel { get; set; }

        public string CurveSelection { get; set; }

        public string Ligand { get; set; }

        /// <summary>
        /// Nullable, so a row can exist with no blank chosen; readers must handle the null case.
        /// </summary>
        public int? SelectedBlank { get; set; }

        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
