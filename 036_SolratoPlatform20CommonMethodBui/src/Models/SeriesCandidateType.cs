namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// Result of comparing two vials when looking for a series.
    /// </summary>
    public enum SeriesCandidateType
    {
        /// <summary>
        /// Are real candidates in a series.
        /// </summary>
        RealCandidate,

        /// <summary>
        /// The first value could be a serie if the second is not a order of magnitude smaller.
        /// </summary>
        PotentialDouble,

        /// <summary>
        /// There is no candidate.
        /// </summary>
        NoCandidate
    }
}
