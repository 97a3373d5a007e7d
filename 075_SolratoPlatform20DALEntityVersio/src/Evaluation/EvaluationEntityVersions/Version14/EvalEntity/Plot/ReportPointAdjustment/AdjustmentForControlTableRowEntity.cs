/*
 * One row of the control adjustment table. It identifies the curve by inclusion, channel, flow
 * cell, curve selection and ligand. A positive side and a negative side each hold a chosen
 * control, a fit type, an R2 and a reference line value, and the row adds a comment and a switch
 * to use the fit for the negative control.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public string SelectedReportPoint { get; set; }
        public ListItemControlTypeEntity SelectedPositiveControl { get; set; }
        public FitTypeDal SelectedPositiveFit { get; set; }
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }
        public ListItemControlTypeEntity SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        public string Comment { get; set; }
        public bool UseFitForNegativeControl { get; set; }
    }
}
