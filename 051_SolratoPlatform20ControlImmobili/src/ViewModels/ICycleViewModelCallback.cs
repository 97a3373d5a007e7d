namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// A call back interface for the cycle view models.
    /// </summary>
    public interface ICycleViewModelCallback
    {
        /// <summary>
        /// Called when the cycle's mix settings has been changed.
        /// </summary>
        /// <param name="isMix">The status of the mix settings.</param>
        /// <param name="mixSolution">The mix solution.</param>
        /// <param name="mixFraction">The mix fraction.</param>
        void OnMixSettingsChanged(bool isMix, string mixSolution, string mixFraction);

        /// <summary>
        /// Called when the channel selection changed.
        /// </summary>
        void OnChannelSelectionChanged();

        /// <summary>
        /// Refreshes the command color.
        /// This is used in the case when a flow cells selection is modified in the flow path grid. 
        /// </summary>
        void RefreshCommandColor();
    }
}
