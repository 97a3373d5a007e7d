namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

    /// <summary>
    /// Class holding the InjectionType and Index.
    /// </summary>
    public class InjectionTypeAndIndexEntity
    {
        /// <summary>
        /// Gets or sets the type of the injection.
        /// </summary>
        /// <value>
        /// The type of the injection.
        /// </value>
        public InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Gets or sets the index of the injection if there are multi injections of a virtual inject type (Start and End). Index is -1 if
        /// it is a not virtual injection type. Index is -2 if it is a virtual injection type but no injection (this can happen for virtual
        /// injection types). Index is 0..n for real injections.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; set; }
    }
}
