using Solrato.Platform20.Control.Immobilization.Models;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// Represents the option to target a channel in a ligand table.
    /// </summary>
    public class TargetChannelChoiceViewModel
    {
        /// <summary>
        /// Creates a new instance of a channel target choice with the specified position.
        /// </summary>
        /// <param name="channel">A target channel number.</param>
        /// <param name="name">The name of the TargetChannelChoiceViewModel.</param>
        public TargetChannelChoiceViewModel(int channel, string name)
        {
            // The number and the display name are stored as given and never change, so a new
            // instance is needed for a different option.
            Channel = channel;
            Name = name;
        }

        /// <summary>
        /// The name of the TargetChannelChoiceViewModel.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Channel number.
        /// </summary>
        public int Channel { get; }
    }
}
