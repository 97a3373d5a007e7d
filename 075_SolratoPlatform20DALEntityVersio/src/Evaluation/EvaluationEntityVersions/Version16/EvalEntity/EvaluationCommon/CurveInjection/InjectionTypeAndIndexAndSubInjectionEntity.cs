namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

    /// <summary>
    /// Class holding the InjectionType, Index and SubInjection information.
    /// InjectionTypeAndIndexEntity in addition holds SubInjection information instead of
    /// NamedSubInjection.
    /// </summary>
    public class InjectionTypeAndIndexAndSubInjectionEntity
    {
        /// <summary>
        /// Gets or sets the type of the injection.
        /// </summary>
        /// <value>
        /// The type of the injection.
        /// </value>
        public InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Gets or sets the index of the injection if there are multi injections of a virtual inject type (Start and End).
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the named sub injection, even if this is a injection type that usually does not have 
        /// sub injections.
        /// </summary>
        public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
    }
}
