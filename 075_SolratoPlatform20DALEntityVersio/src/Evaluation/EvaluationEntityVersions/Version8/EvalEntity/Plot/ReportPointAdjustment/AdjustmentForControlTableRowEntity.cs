using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableRowEntity
    {
        // was the checkbox checked?
        public bool Included { get; set; }

        #region Curve info
        /// <summary>
        /// Curve identity is stored as text, ligand, channel and flow cell so a row can be matched
        /// to its curve again after loading.
        /// </summary>
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        public short Channel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        #endregion

        #region Controls

        /// Controls to be applied. We store the name of the formula that defines control. Typesafeness
        /// is less important here, because this we never use Strongly typed references to reportpoints
        /// anyway.
        public string SelectedReportPoint { get; set; }

        /// For positive control
        public string SelectedPositiveControl { get; set; }
        /// <summary>
        /// Positive and negative controls each store a fit type, an R2 and a reference-line value;
        /// R2 is a float while the reference value is a double.
        /// </summary>
        public FitTypeDal SelectedPositiveFit { get; set; }
        public float PositiveR2 { get; set; }
        public double PositiveRefLineValue { get; set; }

        /// For negative control
        public string SelectedNegativeControl { get; set; }
        public FitTypeDal SelectedNegativeFit { get; set; }
        public float NegativeR2 { get; set; }
        public double NegativeRefLineValue { get; set; }
        #endregion

        /// <summary>
        /// Free user text carried with the row; nothing here reads it.
        /// </summary>
        public string Comment { get; set; }
    }


    /// <summary>
    /// Entity used for drop downs
    /// </summary>
    public class ListItemControlTypeEntity
    {
        /// <summary>
        /// Concentration is a float; the accessor order set before get has no effect.
        /// </summary>
        public string Solution { get; set; }
        public string ControlType { get; set; }
        public float Concentration { set; get; }
    }
}
