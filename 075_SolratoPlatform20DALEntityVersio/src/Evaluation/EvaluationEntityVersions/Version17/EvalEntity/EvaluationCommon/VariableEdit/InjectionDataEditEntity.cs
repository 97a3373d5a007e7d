namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// One edit to an injection variable; IsNumeric selects whether NumericValue or TextValue holds
    /// the value.
    /// </summary>
    public class InjectionDataEditEntity
    {
        public VariableEditType VariableEditType { get; set; }

        #region Numeric Data

        public bool IsNumeric { get; set; }

        /// <summary>
        /// Nullable so that a numeric edit can hold no value.
        /// </summary>
        public float? NumericValue { get; set; }

        #endregion

        #region Text Data

        public string TextValue { get; set; }

        #endregion

        #region Integer Data

        public int IntegerValue { get; set; }

        #endregion

        /// <summary>
        /// Index of the user variable being edited in the sensorgram.
        /// </summary>
        public int UserVariableIndex { get; set; }

        /// <summary>
        /// The varieble name of the user variable being edited in the sensorgram.
        /// </summary>
        public string VariableName { get; set; }
    }
}
