namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// A pair of an active and a reference flow cell.
    /// </summary>
    public class FlowCellPairModel
    {
        #region Constructor / Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowCellPairModel"/> class

        /// </summary>
        public FlowCellPairModel(short activeFlowCell, short referenceFlowCell)
        {
            // The two values are stored exactly as given; the constructor does not check that they
            // are valid flow cells or that they differ.
            ActiveFlowCell = activeFlowCell;
            ReferenceFlowCell = referenceFlowCell;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the active flow cell.
        /// </summary>
        public short ActiveFlowCell { get; }
        /// <summary>
        /// Gets the reference flow cell.
        /// </summary>
        public short ReferenceFlowCell { get; }
	    #endregion
    }
}
