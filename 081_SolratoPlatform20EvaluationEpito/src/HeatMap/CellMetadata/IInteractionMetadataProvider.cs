using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata
{
    /// <summary>
    /// Gives the text shown for an interaction in a heat map cell.
    /// </summary>
    public interface IInteractionMetadataProvider
    {
        string GetMetadata(Interaction interaction);
    }
}
