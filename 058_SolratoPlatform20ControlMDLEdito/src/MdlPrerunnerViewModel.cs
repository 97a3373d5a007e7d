using Solrato.Platform20.Control.Interfaces.Mdl;

namespace Solrato.Platform20.Control.MDLEditor.ViewModels
{
    /// <summary>
    /// Class for packaging Mdl Prerunner and it's instrument id for use in the prerunner radio button panel.
    /// </summary>
    public class MdlPrerunnerViewModel
    {
        /// <summary>
        /// Gets the instrument key.
        /// </summary>
        public string InstrumentKey { get; }

        /// <summary>
        /// Gets the Mdl Prerunner.
        /// </summary>
        public IMdlPrerunner MdlPrerunner { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdlPrerunnerViewModel"/> class.
        /// </summary>
        /// <param name="instrumentKey">
        /// The instrument key.
        /// </param>
        /// <param name="mdlPrerunner">
        /// The mdl prerunner.
        /// </param>
        public MdlPrerunnerViewModel(string instrumentKey, IMdlPrerunner mdlPrerunner)
        {
            InstrumentKey = instrumentKey;
            MdlPrerunner = mdlPrerunner;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Equality and hashing use only InstrumentKey, so two wrappers around different
            // prerunners with the same key compare equal.
            if (obj is MdlPrerunnerViewModel otherView)
            {
                return string.Equals(InstrumentKey, otherView.InstrumentKey);
            }
            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // This throws if InstrumentKey is null, while Equals accepts a null key.
            return InstrumentKey.GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return InstrumentKey;
        }
    }
}
