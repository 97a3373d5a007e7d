/*
 * Pairs the positioning group retrievers for the method-builder and immobilization contexts and
 * rejects null for either, in the same shape as CommandFactoryConfiguration.
 */
using System;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class PositioningGroupConfiguration
    {
        public PositioningGroupConfiguration(IPositioningGroupRetriever methodBuilderConfiguration, IPositioningGroupRetriever immobilizationConfiguration)
        {
            MethodBuilderConfiguration = methodBuilderConfiguration ??
                                         throw new ArgumentNullException(nameof(methodBuilderConfiguration));
            ImmobilizationConfiguration = immobilizationConfiguration ??
                                          throw new ArgumentNullException(nameof(immobilizationConfiguration));
        }

        public IPositioningGroupRetriever MethodBuilderConfiguration { get; }

        public IPositioningGroupRetriever ImmobilizationConfiguration { get; }
        
        /// <summary>
        /// A shared default built once at type initialization; its two
        /// AllDifferentPositioningGroupRetriever objects are separate instances, so each context
        /// gets its own retriever while every caller of BasicConfiguration sees the same pair.
        /// </summary>
        public static PositioningGroupConfiguration BasicConfiguration { get; } = new PositioningGroupConfiguration(
            new AllDifferentPositioningGroupRetriever(), new AllDifferentPositioningGroupRetriever());
    }
}
