namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    /// <summary>
    /// Each implementation creates an ImmobilizationLevelModel for its current selection.
    /// </summary>
    public interface IImmobilizationLevelProvider
    {
        /// <summary>
        /// Returns a new model built from the provider's current selection.
        /// </summary>
        ImmobilizationLevelModel CreateCurrentImmobilizationLevelModel();
    }
}
