using System.Collections.Generic;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Data model for specifying a chip type, that is supported by the system.
    /// </summary>
    public interface IChipType
    {
        /// <summary>
        /// The genericly unique ID of the chip type.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The name of the chip type to be used during the method creation.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The default (recommendation) of the ligand contact time of the chip.
        /// </summary>
        int DefaultLigandContactTime { get; }

        /// <summary>
        /// The default (recommendation) of the ligand flow rate of the chip.
        /// </summary>
        int DefaultLigandFlow { get; }

        /// <summary>
        /// The default (recommendation) of the dilute percentage.
        /// </summary>
        byte DefaultLigandDilutePercentage { get; }

        /// <summary>
        /// A list of immobilization methods that are allowed to be used with the chip.
        /// </summary>
        HashSet<IImmobilizationMethod> Methods { get; }
    }
}
