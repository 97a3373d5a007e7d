namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    /// <summary>
    /// Options for how to aggregate the measured values of each cycle together.
    /// </summary>
    /// <remarks>
    /// Must be kept in sync with Platform2_0.Common.UI.Languages.Vocabulary.Objects.Concentration.MeasuredValueTypeResource,
    /// which is used to translate the measured value type.
    /// </remarks>
    public enum MeasuredValueTypeDal
    {
        /// <summary>
        /// Use the max value read during the cycle.
        /// </summary>
        RelativeResponse,
        /// <summary>
        /// Use slope after injection stop.
        /// </summary>
        Slope
    }
}
