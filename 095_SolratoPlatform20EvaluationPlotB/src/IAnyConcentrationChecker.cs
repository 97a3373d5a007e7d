/*
 * Reports whether any concentrations exist, overall and for A and B separately.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public interface IAnyConcentrationChecker
    {
        bool IsAnyConcentrations { get; }
        bool IsAnyConcentrationsA { get; }
        bool IsAnyConcentrationsB { get; }
    }
}
