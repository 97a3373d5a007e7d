using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Immobilization.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// View Model type for chip selection.
    /// Contains the chip type as well as the method types available for the chip.
    /// </summary>
    public class ChipTypeViewModel : PropertyChangedNotifier
    {
        private Chip _chip;
        private Dictionary<string, List<MethodType>> _chipMethods;

        /// <summary>
        /// Creates a new instance of ChipTypeViewModel.
        /// </summary>
        /// <param name="chip">The chip for the model.</param>
        public ChipTypeViewModel(Chip chip)
        {
            // A null chip is rejected here because Name and Chip read from it without checks.
            if (chip == null)
            {
                throw new ArgumentNullException(nameof(chip));
            }

            _chip = chip;
            // Copies the chip's dictionary so adding or removing keys here leaves the chip's own
            // dictionary untouched; the method type lists inside are still the same instances.
            _chipMethods = new Dictionary<string, List<MethodType>>(_chip.ChipMethods);
        }

        /// <summary>
        /// Gets a list of method types for the chip.
        /// </summary>
        public Dictionary<string, List<MethodType>> ChipMethods
        {
            get { return _chipMethods; }
        }

        /// <summary>
        /// Gets the display name of the chip.
        /// </summary>
        public string Name
        {
            get { return _chip.DisplayName; }
        }

        /// <summary>
        /// Gets the chip that the model wraps.
        /// </summary>
        public Chip Chip
        {
            get { return _chip; }
        }
    }
}
