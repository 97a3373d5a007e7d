/*
 * Three candidate states for a concentration series, numbered 0 to 2 in order.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum ConcentrationSeriesCandidateType
    {
        RealCandidate,
        PotentialDouble,
        NoCandidate
    }
}
