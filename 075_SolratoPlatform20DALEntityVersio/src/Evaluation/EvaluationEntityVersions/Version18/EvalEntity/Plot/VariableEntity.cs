namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// A Variable for <paramref name="variableId"/> (with prefix $) 
    /// with value: <paramref name="value"/>
    /// and links to the DictionaryTabEntityItemEntry which provides a string value for the current <paramref name="value"/>.
    /// </summary>
    public class VariableEntity
    {
        /// <summary>
        /// Unique identifier of the variable.
        /// </summary>
        public string VariableId { get; set; }

        /// <summary>
        /// What is the type of this variable.
        /// </summary>
        public VariableTypeDal VariableType { get; set; }

        /// <summary>
        /// True if this variable has numeric values.
        /// </summary>
        public bool IsNumeric { get; set; }
    }
}
