/*
 * One row of the control adjustment table. It records whether the row is included, the channel,
 * the curve selection, the ligand and the report point. For the positive control and for the
 * negative control it records the chosen control, the fit type, R2 and a reference line value. It
 * also has a free comment.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        /// <summary>
        /// Channel is stored as a short.
        /// </summary>
        public short Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }
        public string SelectedPositiveControl { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        /// <summary>
        /// The R2 values are floats, while the reference line values are doubles.
        /// </summary>
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }
        public string SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        public string Comment { get; set; }
    }
}
