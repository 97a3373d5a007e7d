/*
 * Minimal ranking table column contract that exposes only a name.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public interface IRankingTableColumn
    {
        string Name { get; }
    }
}
