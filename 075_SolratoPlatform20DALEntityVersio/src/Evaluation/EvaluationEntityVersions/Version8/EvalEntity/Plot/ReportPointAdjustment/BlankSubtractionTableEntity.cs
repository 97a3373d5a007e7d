using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Serialization container for blank sample postprocessing control
    /// </summary>
    public class BlankSubtractionTableEntity
    {
        /// <summary>
        /// Only selected rows are allowed to have blank sample postprocessing.
        /// </summary>
        public int SelectedRow { get; set; }
        /// <summary>
        /// Rows may be null after loading; SelectedRow is an index into this list.
        /// </summary>
        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
}
