namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Inject data
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class InjectionDataEditEntity
    {
        /// <summary>
        /// Variable Edit Type
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public VariableEditType VariableEditType { get; set; }

        /// <summary>
        /// Is the VariableValue numeric
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool IsNumeric { get; set; }

        /// <summary>
        /// If the VariableValue is numeric this holds the value of it.  
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public float? NumericValue { get; set; }

        /// <summary>
        /// If the VariableValue is string this holds the value of it.  
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string TextValue { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public int IntegerValue { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public int UserVariableIndex { get; set; }

        /// <summary>
        /// Variable name
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string VariableName { get; set; }
    }
}
