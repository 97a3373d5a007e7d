/*
 * Describes one row of the blank subtraction table: inclusion flag, channel, curve selection,
 * ligand, chosen blank and subtraction type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Nullable, so a row can have no blank at all; null is kept apart from 0.
        /// </summary>
        public int? SelectedBlank { get; set; }
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
