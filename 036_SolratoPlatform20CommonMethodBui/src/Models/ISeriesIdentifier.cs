using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// A series identifier is a help class to find series in positioning rows.
    /// </summary>
    public interface ISeriesIdentifier
    {
        /// <summary>
        /// Gets the name of the series.
        /// </summary>
        /// <value>
        /// The name of the series identifier.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Determines whether the specified positioning vial is a candidate for a series.
        /// </summary>
        /// <param name="vial">The vial to check.</param>
        /// <returns>
        ///   <c>true</c> if the specified positioning vial is a candidate; otherwise, <c>false</c>.
        /// </returns>
        bool IsCandidate(PositioningVial vial);

        /// <summary>
        /// Determines the type of the series in vial.
        /// </summary>
        /// <param name="vial1">The first vial.</param>
        /// <param name="vial2">The second vial.</param>
        /// <returns>Series candidate type.</returns>
        SeriesCandidateType IsSeriesInVial(PositioningVial vial1, PositioningVial vial2);
    }
}
