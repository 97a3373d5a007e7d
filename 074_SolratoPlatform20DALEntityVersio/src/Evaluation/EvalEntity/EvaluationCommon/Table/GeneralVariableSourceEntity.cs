namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// General Variable Source Entity
    /// </summary>
    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets variableType.
        /// </summary>
        /// <value>The general variable type.</value>
        public GeneralVariableTypeDal VariableType { get; set; }
    }
}
