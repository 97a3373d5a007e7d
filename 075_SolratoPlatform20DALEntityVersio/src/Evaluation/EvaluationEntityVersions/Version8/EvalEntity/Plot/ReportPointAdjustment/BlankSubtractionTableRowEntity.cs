using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Mirrors the curve-info columns of the control table row so both tables match curves the same
    /// way.
    /// </summary>
    public class BlankSubtractionTableRowEntity
    {
        // was the checkbox checked?
        public bool Included { get; set; }

        #region Curve info

        /// <summary>
        /// These four fields together identify the curve the row applies to.
        /// </summary>
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }

        #endregion

        #region Postprocessing

        /// <summary>
        /// References a row which is interpreted as the blank sample to apply blank post-processing.
        /// </summary>
        public int? SelectedBlank { get; set; }

        /// <summary>
        /// How to apply blank sammple post processing
        /// </summary>
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }

        #endregion
    }
}
