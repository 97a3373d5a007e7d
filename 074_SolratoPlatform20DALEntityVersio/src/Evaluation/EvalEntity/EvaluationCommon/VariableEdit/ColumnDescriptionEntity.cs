namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Column Description Entity. Handles all the column description information
    /// </summary>
    public class ColumnDescriptionEntity
    {
        /// <summary>
        /// Gets or sets majorHeading.
        /// </summary>
        public string MajorHeading { get; set; }
        /// <summary>
        /// Gets or sets minorHeading.
        /// </summary>
        public string MinorHeading { get; set; }
        /// <summary>
        /// Gets or sets userDefinedVariableColumnEntity.
        /// </summary>
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }
}
