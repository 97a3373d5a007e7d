/*
 * Pairs two command factories, one for the method-builder context and one for immobilization, and
 * rejects null for either.
 */
using System;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class CommandFactoryConfiguration
    {
        public CommandFactoryConfiguration(ICommandFactory methodBuilderConfiguration, ICommandFactory immobilizationConfiguration)
        {
            MethodBuilderConfiguration = methodBuilderConfiguration ??
                                         throw new ArgumentNullException(nameof(methodBuilderConfiguration));
            ImmobilizationConfiguration = immobilizationConfiguration ??
                                          throw new ArgumentNullException(nameof(immobilizationConfiguration));
        }

        public ICommandFactory MethodBuilderConfiguration { get; }

        public ICommandFactory ImmobilizationConfiguration { get; }

        /// <summary>
        /// Created once when the type is initialized, so every access returns the same instance; it
        /// holds two separate SimpleCommandFactory objects rather than one shared factory.
        /// </summary>
        public static CommandFactoryConfiguration BasicConfiguration { get; } = new CommandFactoryConfiguration(
            new SimpleCommandFactory(), new SimpleCommandFactory());
    }
}
