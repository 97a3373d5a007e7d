namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A parameter identifier
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ParameterIdentifierEntity
    {
        /// <summary>
        /// The key of the parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Key { get; set; }

        /// <summary>
        /// Name of the fitting parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string ParameterName { get; set; }
    }
}
