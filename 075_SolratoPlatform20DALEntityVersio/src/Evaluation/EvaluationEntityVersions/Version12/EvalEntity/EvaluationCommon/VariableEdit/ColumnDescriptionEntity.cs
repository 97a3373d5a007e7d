using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Column description
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ColumnDescriptionEntity
    {
        /// <summary>
        /// Column major heading 
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string MajorHeading { get; set; }

        /// <summary>
        /// Column minor heading 
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string MinorHeading { get; set; }

        /// <summary>
        /// The user defined variable column
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }

    }
}
