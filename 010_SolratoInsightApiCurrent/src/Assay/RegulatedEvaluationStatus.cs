namespace Solrato.Insight.Api.Current.Assay
{
    /// <summary>
    /// The first member, NotApplicable, is zero, which makes it the default for an unset field.
    /// </summary>
    public enum RegulatedEvaluationStatus
    {
        /// <summary>
        /// This is not a valid state for real-world evaluations, and also not a valid option in search
        /// </summary>
        NotApplicable,

        /// <summary>
        /// No rejected signatures, no pending sigantures, but not released
        /// </summary>
        Draft,

        /// <summary>
        /// There's a pending signature
        /// </summary>
        PendingSignature,

        /// <summary>
        /// There's an accepted signature - could still have pending ones and rejected ones as well
        /// </summary>
        Released,

        /// <summary>
        /// No accepted signatures, no pending signature, at least one rejected signature
        /// </summary>
        Rejected,
    }
}
