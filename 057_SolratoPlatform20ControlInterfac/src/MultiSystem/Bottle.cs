using System;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Class which represents a physical bottle in a system
    /// </summary>
    public sealed class Bottle
    {
        /// <summary>
        /// The minimum allowed volume for a bottle
        /// </summary>
        public const int DefaultMinimumVolume = 100_000;

        public const string BufferBottleName = "Buffer";
        public const string WaterBottleName = "Water";
        public const string ReagentBottleName = "Reagent";

        /// <summary>
        /// Creates a new instance of <see cref="Bottle"/>
        /// </summary>
        /// <param name="name">Name of the bottle</param>
        /// <param name="minimumVolume">Minimum volume for this bottle</param>
        public Bottle(string name,
            int minimumVolume)
        {
            // The minimum volume is not range-checked; any int is accepted, including zero and
            // negative values.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            MinimumVolume = minimumVolume;
        }

        /// <summary>
        /// Gets the name which uniquely identifies the bottle
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the minimum volume for the bottle 
        /// </summary>
        public int MinimumVolume { get; }
    }
}
