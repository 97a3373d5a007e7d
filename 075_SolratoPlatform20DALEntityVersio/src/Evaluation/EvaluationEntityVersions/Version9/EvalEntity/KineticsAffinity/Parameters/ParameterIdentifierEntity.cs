namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    ///<summary>
    /// Instance of parametr template with properties
    ///</summary>
    public class ParameterIdentifierEntity
    {
        /// <summary>
        /// Gets or sets name of the template
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the name of the template
        /// </summary>
        public string ParameterName { get; set; }
    }
}
