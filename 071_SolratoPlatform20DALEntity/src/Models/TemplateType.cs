namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// The available template development paths.
    /// </summary>
    public enum TemplateType : byte
    {
        /// <summary>
        /// No type specified
        /// </summary>
        None,

        /// <summary>
        /// Method Builder development path
        /// </summary>
        MethodBuilder,

        /// <summary>
        /// Evaluation development path
        /// </summary>
        Evaluation
    }
}
