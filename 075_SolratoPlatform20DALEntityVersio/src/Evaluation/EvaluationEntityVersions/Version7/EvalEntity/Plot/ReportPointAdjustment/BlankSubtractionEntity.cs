/*
 * Blank subtraction adjustment: it inherits the use flag and adds its table, the selected blank
 * sample and the report point name used for calculation.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

        /// <summary>
        /// Held as an int, not a string, so it defaults to 0.
        /// </summary>
        public int SelectedBlankSampleName { get; set; }

        public string ReportPointForCalculation { get; set; }
    }
}
