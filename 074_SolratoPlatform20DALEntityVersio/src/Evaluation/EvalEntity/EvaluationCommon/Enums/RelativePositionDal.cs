namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// Position of an event relative to its reference event
    /// </summary>
    public enum RelativePositionDal
    {
        /// <summary>
        /// Before and After say which side of the reference event the position lies on.
        /// </summary>
        AfterStart,
        BeforeStart,
        AfterEnd,
        BeforeEnd,
        AfterDissociationEnd,
        BeforeDissociationEnd
    }
}
