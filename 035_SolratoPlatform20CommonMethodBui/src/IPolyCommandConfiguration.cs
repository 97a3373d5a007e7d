namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    /// <summary>
    /// Produces configurations for poly cycles, whose number of parts is bounded by the minimum and
    /// maximum below.
    /// </summary>
    public interface IPolyCommandConfiguration
    {
        /// <summary>
        /// Gets a <see cref="PolyPartConfiguration"/> used to generate parts for
        /// a ICommandCollectionsPoly, using the input <paramref name="parts"/>.
        /// </summary>
        /// <param name="parts">the number of parts in the command collection</param>
        PolyPartConfiguration GetConfigurationFor(int parts);

        /// <summary>
        /// Gets the minimum number of parts that is allowed for a poly cycle.
        /// </summary>
        int MinimumNumberOfInjections { get; }

        /// <summary>
        /// Gets the maximum number of parts that is allowed for a poly cycle
        /// </summary>
        int MaximumNumberOfInjections { get; }
    }
}
