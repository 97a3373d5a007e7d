/*
 * Collects the instrument-specific collaborators for method building into one immutable object:
 * MDL generators for method, immobilization and interactive runs, positioning and volume services,
 * parameter and command configuration, paired series finders, and the supported command and assay
 * step types. Several members come in method-builder and immobilization pairs, either as separate
 * properties or through PositioningGroupConfiguration and CommandFactoryConfiguration, which hold
 * one entry for each context. The constructor checks arguments in parameter order and throws
 * ArgumentNullException at the first null one, except for the compatibility checker and plate
 * helper, which are stored as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class MethodBuilderInstrumentConfiguration
    {
        public MethodBuilderInstrumentConfiguration(
            IMdlGenerator methodMdlGenerator,
            IMdlGenerator immobilizationMdlGenerator,
            IMdlGenerator interactiveRunMdlGenerator,
            IInstrumentCommandConfiguration configuration,
            IPositioner positioner,
            IInjectVolumeCalculator volumeCalculator,
            IMdlPrerunner mdlCommandConfiguration,
            IParameterDefiner commandParameterDefiner,
            PositioningGroupConfiguration positioningGroupRetrievers,
            CommandFactoryConfiguration commandFactories,
            ICompatibilityChecker methodCompatibilityChecker,
            IPlateHelper plateHelper,
            ISeriesFinder methodBuilderSeriesFinder,
            ISeriesFinder immobilizationSeriesFinder,
            IEnumerable<CommandType> supportedCommands,
            IEnumerable<AssayStepType> supportedAssayStepTypes)
        {
            MethodMdlGenerator = methodMdlGenerator ?? throw new ArgumentNullException(nameof(methodMdlGenerator));
            ImmobilizationMdlGenerator = immobilizationMdlGenerator ??
                                         throw new ArgumentNullException(nameof(immobilizationMdlGenerator));
            InteractiveRunMdlGenerator = interactiveRunMdlGenerator ??
                                         throw new ArgumentNullException(nameof(interactiveRunMdlGenerator));
            CommandConfiguration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            Positioner = positioner ?? throw new ArgumentNullException(nameof(positioner));
            VolumeCalculator = volumeCalculator ?? throw new ArgumentNullException(nameof(volumeCalculator));
            MdlCommandConfiguration =
                mdlCommandConfiguration ?? throw new ArgumentNullException(nameof(mdlCommandConfiguration));
            CommandParameterDefiner =
                commandParameterDefiner ?? throw new ArgumentNullException(nameof(commandParameterDefiner));
            PositioningGroupRetrievers = positioningGroupRetrievers ??
                                         throw new ArgumentNullException(nameof(positioningGroupRetrievers));
            CommandFactories = commandFactories ?? throw new ArgumentNullException(nameof(commandFactories));
            // MethodCompatibilityChecker and PlateHelper may be null after construction, so code
            // reading them needs its own null handling.
            MethodCompatibilityChecker = methodCompatibilityChecker;
            PlateHelper = plateHelper;
            MethodBuilderSeriesFinder =
                methodBuilderSeriesFinder ?? throw new ArgumentNullException(nameof(methodBuilderSeriesFinder));
            ImmobilizationSeriesFinder =
                immobilizationSeriesFinder ?? throw new ArgumentNullException(nameof(immobilizationSeriesFinder));
            // The ?. turns a null sequence into a null list, which the next line turns into
            // ArgumentNullException; a non-null sequence is enumerated once here and copied into a
            // new list, so later changes to the caller's collection do not change
            // SupportedCommands.
            var commandList = supportedCommands?.ToList<CommandType>();
            SupportedCommands = commandList ?? throw new ArgumentNullException(nameof(supportedCommands));
            // Same copy-then-check pattern as for the supported commands, applied to the assay
            // step types.
            var assayStepTypeList = supportedAssayStepTypes?.ToList<AssayStepType>();
            SupportedAssayStepTypes = assayStepTypeList ?? throw new ArgumentNullException(nameof(supportedAssayStepTypes));
        }

        public IMdlGenerator MethodMdlGenerator { get; }

        public IMdlGenerator ImmobilizationMdlGenerator { get; }

        public IMdlGenerator InteractiveRunMdlGenerator { get; }

        public IPositioner Positioner { get; }

        public IInjectVolumeCalculator VolumeCalculator { get; }

        public IMdlPrerunner MdlCommandConfiguration { get; }
        
        public IParameterDefiner CommandParameterDefiner { get; }

        /// <summary>
        /// Supplies separate positioning group retrievers for the method-builder and immobilization
        /// contexts; PositioningGroupConfiguration.BasicConfiguration gives a default pair.
        /// </summary>
        public PositioningGroupConfiguration PositioningGroupRetrievers { get; }

        public CommandFactoryConfiguration CommandFactories { get; }

        public ICompatibilityChecker MethodCompatibilityChecker { get; }

        public IPlateHelper PlateHelper { get; }

        public IInstrumentCommandConfiguration CommandConfiguration { get; }

        public ISeriesFinder MethodBuilderSeriesFinder { get; }

        public ISeriesFinder ImmobilizationSeriesFinder { get; }

        /// <summary>
        /// Exposed as IEnumerable but backed by the list built in the constructor, so repeated
        /// enumeration does not re-run the caller's query.
        /// </summary>
        public IEnumerable<CommandType> SupportedCommands { get; }

        public IEnumerable<AssayStepType> SupportedAssayStepTypes { get; }
    }
}
