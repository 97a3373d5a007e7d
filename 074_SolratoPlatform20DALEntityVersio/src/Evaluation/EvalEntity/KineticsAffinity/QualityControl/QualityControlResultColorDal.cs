namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl
{
    /// <summary>
    ///     ASM has quality control result color stored in different ways across various versions
    ///     These are set from quality control reports and may require aggregation before setting here
    ///     Currently, these are named after the colors they correspond to
    /// </summary>
    public enum QualityControlResultColorDal
    {
        /// <summary>
        /// None means no result color has been set.
        /// </summary>
        None,
        Green,
        Yellow,
        Red,
        Blue
    }
}
