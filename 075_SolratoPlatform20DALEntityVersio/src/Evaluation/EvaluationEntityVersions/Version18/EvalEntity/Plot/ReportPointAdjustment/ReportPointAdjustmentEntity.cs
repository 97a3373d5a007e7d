namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.ReportPointAdjustment
{
    #region AdjustedModelBaseEntity

    /// <summary>
    /// Base Version of DataEntity for Adjustments.
    /// </summary>
    public class AdjustedModelBaseEntity
    {
        #region Attributes

        /// <summary>
        /// Use Adjustments or not.
        /// </summary>
        public bool UseAdjustments { get; set; }
        #endregion
    }

    #endregion

    #region BlankSubtractionEntity

    /// <summary>
    /// DataEntity for BlankSubtraction adjustments.
    /// </summary>
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        #region Attributes

        /// <summary>
        /// Entity of the BlankSubtraction table.
        /// </summary>
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

        /// <summary>
        /// Selected blank sample name.
        /// </summary>
        public int SelectedBlankSampleName { get; set; }

        /// <summary>
        /// Selected report point for calculation of a curve.
        /// </summary>
        public string ReportPointForCalculation { get; set; }
        #endregion
    }
    #endregion

    #region BlankSubtractionTableEntity

    /// <summary>
    /// DataEntity for BlankSubtraction table data.
    /// </summary>
    public class BlankSubtractionTableEntity
    {
        /// <summary>
        /// Index of selected row.
        /// </summary>
        public int SelectedRow { get; set; }

        /// <summary>
        /// List of BlankSubtractionTableRowEntity.
        /// </summary>
        public System.Collections.Generic.List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }
    #endregion

    #region BlankSubtractionTableRowEntity

    /// <summary>
    /// DataEntity for BlankSubtraction table data.
    /// </summary>
    public class BlankSubtractionTableRowEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether included.
        /// </summary>
        public bool Included { get; set; }

        /// <summary>
        /// Gets or sets the Channel.
        /// </summary>
        public short Channel { get; set; }

        /// <summary>
        /// Which flowcell?
        /// </summary>
        public EvaluationCommon.Enums.FlowCellTypeDal FlowCell { get; set; }

        /// <summary>
        /// Curve selecton.
        /// </summary>
        public string CurveSelection { get; set; }

        /// <summary>
        /// Ligand in a flowCell.
        /// </summary>
        public string Ligand { get; set; }

        /// <summary>
        /// Selected curve for blanking the sample curves.
        /// </summary>
        public int? SelectedBlank { get; set; }

        /// <summary>
        /// Substraction type for this curve line.
        /// </summary>
        public EvaluationCommon.Enums.BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
    #endregion

    #region AdjustmentForControlEntity

    /// <summary>
    /// DataEntity for AdjustmentForControl adjustments.
    /// </summary>
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        #region Attributes

        /// <summary>
        /// Entity of the AdjustmentForControl table.
        /// </summary>
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        /// <summary>
        /// Selected Report point for movie view.
        /// </summary>
        public string ReportPointForView { get; set; }

        /// <summary>
        /// Doing grouping by concentration.
        /// </summary>
        public bool GroupByConcentration { get; set; }
        #endregion
    }
    #endregion

    #region AdjustmentForControlTableEntity

    /// <summary>
    /// DataEntity for AdjustmentForControl table data.
    /// </summary>
    public class AdjustmentForControlTableEntity
    {
        /// <summary>
        /// Index of selected row.
        /// </summary>
        public int SelectedRow { get; set; }

        /// <summary>
        /// List of AdjustmentForControlTableRowEntity.
        /// </summary>
        public System.Collections.Generic.List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
    #endregion

    #region ListItemControlTypeEntity

    /// <summary>
    /// DataEntity for AdjustmentForControl table cell.
    /// </summary>
    public class ListItemControlTypeEntity
    {
        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        public ReportPointControlTypeDal ControlType { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        public float? Concentration { get; set; } // For sets
    }
    #endregion

    #region AdjustmentForControlTableRowEntity

    /// <summary>
    /// DataEntity for AdjustmentForControl table data.
    /// </summary>
    public class AdjustmentForControlTableRowEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether included.
        /// </summary>
        public bool Included { get; set; }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        public short Channel { get; set; }

        /// <summary>
        /// Which flowcell?
        /// </summary>
        public EvaluationCommon.Enums.FlowCellTypeDal FlowCell { get; set; }

        /// <summary>
        /// Curve selecton.
        /// </summary>
        public string CurveSelection { get; set; }

        /// <summary>
        /// Ligand;.
        /// </summary>
        public string Ligand { get; set; }

        /// <summary>
        /// Selected point.
        /// </summary>
        public string SelectedReportPoint { get; set; }

        /// <summary>
        /// Control type.
        /// </summary>
        public ListItemControlTypeEntity SelectedPositiveControl { get; set; }

        /// <summary>
        /// Fit type.
        /// </summary>
        public EvaluationCommon.Enums.FitTypeDal SelectedPositiveFit { get; set; }

        /// <summary>
        /// R^2 value.
        /// </summary>
        public float PositiveR2 { get; set; }

        /// <summary>
        /// Ref line value.
        /// </summary>
        public double PositiveRefLineValue { get; set; }

        /// <summary>
        /// Selected negative control type.
        /// </summary>
        public ListItemControlTypeEntity SelectedNegativeControl { get; set; }

        /// <summary>
        /// Selected negative fit type.
        /// </summary>
        public EvaluationCommon.Enums.FitTypeDal SelectedNegativeFit { get; set; }

        /// <summary>
        /// Negative R^2 value.
        /// </summary>
        public float NegativeR2 { get; set; }

        /// <summary>
        /// Adjustment for control negative ref line value.
        /// </summary>
        public double NegativeRefLineValue { get; set; }

        /// <summary>
        /// Comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use fit for negative control.
        /// </summary>
        public bool UseFitForNegativeControl { get; set; }
    }
    #endregion

    #region ReportPointAdjustmentEntity

    /// <summary>
    /// Holds all report point adjustment settings.
    /// </summary>
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        #region Attributes

        /// <summary>
        /// Gets or sets the blank subtraction entities.
        /// </summary>
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }

        /// <summary>
        /// Holds adjustments for molecular weight [...]-START/END.
        /// </summary>
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }

        /// <summary>
        /// Contains adjustments for capture [...]-START/END.
        /// </summary>
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }

        /// <summary>
        /// Gets or sets the adjustment in- and excluded entities and
        /// the selected report point for view command.
        /// </summary>
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }

        /// <summary>
        /// Response Type.
        /// </summary>
        public AdjustmentResponseTypeDal AdjustmentResponseType { get; set; }
        #endregion
    }
    #endregion
}
