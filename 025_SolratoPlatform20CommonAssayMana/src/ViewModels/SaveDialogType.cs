namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// Save dialog type
    /// </summary>
    public enum SaveDialogType
    {
        /// <summary>
        /// Save dialog for run
        /// </summary>
        Run,

        /// <summary>
        /// Save dialog for Methods
        /// </summary>
        Method,

        /// <summary>
        /// Save dialog for evaluation
        /// </summary>
        Evaluation,

        /// <summary>
        /// Save dialog for copy method
        /// </summary>
        EvaluationMethod,

        /// <summary>
        /// Save dialog for procedure
        /// </summary>
        PublishedProcedure
    };
}
