namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// For generic sub-injections like Aba and Dual, stores which named sub-injection it was created from
    /// </summary>
    public enum NamedSubInjectionTypeDal
    {
        /// <summary>
        /// May be used for the sub-injections of the generic sub-injection types like Aba, Dual and General
        /// </summary>
        None,
        /// <summary>
        /// Used only for the first sub-injection of ABA and Dual
        /// </summary>
        A,
        /// <summary>
        /// Used only for the second sub-injection of ABA and Dual
        /// </summary>
        B
    }
}
