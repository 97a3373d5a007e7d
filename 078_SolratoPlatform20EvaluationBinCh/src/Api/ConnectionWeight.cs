/*
 * Strength of the relationship a connection draws between two groups.
 */
namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    public enum ConnectionWeight
    {
        Strong,
        Weak
    }
}
