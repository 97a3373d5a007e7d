using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Injection Data Edit Entity. Handles all the injection information
    /// </summary>
    public class InjectionDataEditEntity
    {
        /// <summary>
        /// Gets or sets variableEditType.
        /// </summary>
        public VariableEditType VariableEditType { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether isNumeric
        /// </summary>
        public bool IsNumeric { get; set; }
        /// <summary>
        /// Gets or sets numericValue.
        /// </summary>
        public float? NumericValue { get; set; }
        /// <summary>
        /// Gets or sets textValue.
        /// </summary>
        public string TextValue { get; set; }
        /// <summary>
        /// Gets or sets integervalue.
        /// </summary>
        public int IntegerValue { get; set; }
        /// <summary>
        /// Gets or sets userVariableIndex.
        /// </summary>
        public int UserVariableIndex { get; set; }
        /// <summary>
        /// Gets or sets variableName.
        /// </summary>
        public string VariableName { get; set; }
    }
}
