using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// Tests one interaction.
    /// </summary>
    public delegate bool InteractionPredicate(Interaction interaction);

    /// <summary>
    /// Tests an interaction together with the interaction of the same pair in reversed order.
    /// </summary>
    public delegate bool SymmetricInteractionPredicate(Interaction interaction, Interaction reverse);
}
