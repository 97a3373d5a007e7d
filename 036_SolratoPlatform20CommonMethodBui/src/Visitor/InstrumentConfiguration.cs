/*
 * Groups the per-instrument services that method building draws on: one MDL generator for methods
 * and one for immobilization, the positioner, the inject volume calculator and the command
 * configuration. Its references are fixed once it is built.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class InstrumentConfiguration
    {
        public IMdlGenerator MethodMdlGenerator { get; } 
        public IMdlGenerator ImmobilizationMdlGenerator { get; }
        public IPositioner Positioner { get; }
        public IInjectVolumeCalculator VolumeCalculator { get; }
        public IInstrumentCommandConfiguration CommandConfiguration { get; }

        /// <summary>
        /// The command configuration is the third parameter but the last property, so callers
        /// passing arguments by position must follow this parameter order.
        /// </summary>
        public InstrumentConfiguration(
            IMdlGenerator methodMdlGenerator,
            IMdlGenerator immobilizationMdlGenerator,
            IInstrumentCommandConfiguration configuration,
            IPositioner positioner,
            IInjectVolumeCalculator volumeCalculator
            )
        {
            MethodMdlGenerator = methodMdlGenerator;
            ImmobilizationMdlGenerator = immobilizationMdlGenerator;
            CommandConfiguration = configuration;
            Positioner = positioner;
            VolumeCalculator = volumeCalculator;
        }
    }
}
