/*
 * Builds a graph of cached pipeline stages from three inputs: instrument definitions, option
 * definitions and the system-agnostic configuration file. Instrument and option definitions are
 * each parsed into configurations, with results and errors split into separate stages. The two
 * results are combined into a matrix that pairs every instrument with each compatible option and
 * with no option. Option-free entries become method builder configurations per instrument type,
 * which are then flattened into an instrument configuration map. Errors from the two parsing steps
 * and the method builder step are merged into one stream, and RereadConfiguration pushes updates
 * into the three inputs together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.Instruments.Series1;
using Solrato.Platform20.Control.Instruments.Series8;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Control.Common.Configuration;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.DAL.Entity.Models;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.Models
{
    /// <summary>
    /// This module is used to read the configuration files and provide the configuration to the rest of the system.
    /// It is designed as a pipeline module to allow for easy use of other pipeline modules which might need the
    /// configuration as input. 
    /// </summary>
    public class ConfigurationLoaderModule
    {
        /// <summary>
        /// Wires every stage once, and the stages then recompute from their inputs. The stage order
        /// matters only in that each stage must exist before the stages built on it.
        /// </summary>
        public ConfigurationLoaderModule(
            IPipelineStage<IEnumerable<InstrumentDefinition>> instruments,
            IPipelineStage<IEnumerable<OptionDefinition>> options,
            IPipelineStage<string> agnosticConfigurationFile)
        {
            // Kept in this order so RereadConfiguration can mark each input stage for update.
            this.IncommingStages = new IPipelineStage[] { instruments, options, agnosticConfigurationFile };
            // Reads each definition on its own and merges the outcomes, with config != null as the
            // filter for which results count. The errors go to a separate stage instead of being
            // dropped.
            var readFromInstruments = CreateErrorModule(instruments, "read instrument configurations from instruments", definitions => ErrorsAndResult.MergeErrorsAndResults(
                definitions.Select(ConfigurationLoader.ReadConfigFromDefinitions),
                config => config != null));
            var readFromOptions = CreateErrorModule(options, "read instrument configurations from instruments", definitions => ErrorsAndResult.MergeErrorsAndResults(
                definitions.Select(ConfigurationLoader.ReadConfigFromDefinitions),
                config => config != null));

            // Combine instrument and options to get full instrument configuration
            this.InstrumentConfiguration = PipelineCore.WithCache(
                PipelineOperations.Create(
                    "Create configuration matrix",
                    CreateAllPossibleConfigurations,
                    readFromInstruments.Result,
                    readFromOptions.Result));

            // Create method builder configuration based on instrument configuration

            var methodBuilderConfig = CreateErrorModule(this.InstrumentConfiguration,
                "Create method builder configurations",
                this.CreateMethodBuilderConfigurations);
            // Only the result is exposed here, and the errors of this step feed
            // ConfigurationReadErrors.
            this.MethodBuilderConfiguration = methodBuilderConfig.Result;

            // This stage has no error split, so its read errors never appear in
            // ConfigurationReadErrors.
            this.SystemAgnosticConfiguration = PipelineCore.WithCache(PipelineCore.UnaryOperation(
                agnosticConfigurationFile,
                "Read system-agnostic configuration",
                ConfigurationLoader.ReadAgnosticConfigurationFromFile));

            // Flattens the three error streams into one sequence. For example, two instrument
            // errors, no option errors and one method builder error give three messages.
            this.ConfigurationReadErrors = PipelineCore.WithCache(PipelineCore.UnaryOperation(
                new CollectingPipelineStage<IEnumerable<ErrorMessage>>("Error stream aggregator", readFromInstruments.Errors, readFromOptions.Errors, methodBuilderConfig.Errors),
                "Error aggregator",
                streams => streams.SelectMany(errors => errors)));

            // Derived from MethodBuilderConfiguration, so a null method builder result gives a
            // null map.
            this.MethodBuilderInstrumentConfiguration = PipelineCore.WithCache(PipelineCore.UnaryOperation(MethodBuilderConfiguration, "Compile method builder instrument configurations", MethodBuilderInstrumentConfigurations));

        }

        public void RereadConfiguration()
        {
            // Marking all input stages inside one transaction and committing once lets dependent
            // stages react to all three changes together instead of to each one separately.
            var transaction = new PipelineTransaction();

            foreach (var stage in IncommingStages)
            {
                transaction.Update(stage);
            }

            transaction.Commit();
        }
        /// <summary>
        /// The constructor inputs in the order instruments, options, agnostic configuration file.
        /// </summary>
        private IEnumerable<IPipelineStage> IncommingStages { get; }
        /// <summary>
        /// This is the stage which represents the instrument configuration matrix. All possible combinations of instruments and options are read from the 
        /// configuration files and combined to give the supported FullSystemConfigurations. 
        /// </summary>
        public IPipelineStage<FullSystemConfigurations> InstrumentConfiguration { get; }
        public IPipelineStage<IMethodBuilderConfigurations> MethodBuilderConfiguration { get; }
        public IPipelineStage<IInstrumentConfigurations> MethodBuilderInstrumentConfiguration { get; }
        public IPipelineStage<SystemAgnosticConfiguration> SystemAgnosticConfiguration { get; }
        /// <summary>
        /// This stage gives all the configuration errors read from the configuration XML files.
        /// </summary>
        public IPipelineStage<IEnumerable<ErrorMessage>> ConfigurationReadErrors { get; }

        /// <summary>
        /// Convert method builder configurations to instrument configurations for the instrumentManager.
        /// </summary>
        private static IInstrumentConfigurations MethodBuilderInstrumentConfigurations(
            IMethodBuilderConfigurations configurations)
        {
            // A null input passes through as null instead of producing an empty map.
            if (configurations == null)
            {
                return null;
            }

            var newSystemConfigurations = new InstrumentConfigurations();
            // Walks every InstrumentType value and keeps only those that have a configuration, so
            // unconfigured types are left out of the map instead of being added with no value.
            foreach (var instrumentType in Enum.GetValues(typeof(InstrumentType)).Cast<InstrumentType>()
                .Where(configurations.HasConfigurationForInstrument))
            {
                var configuration = configurations.GetConfiguration(instrumentType);
                newSystemConfigurations.Add(instrumentType, configuration.MethodBuilderInstrumentConfiguration);
            }

            return newSystemConfigurations;
        }

        /// <summary>
        /// Given all the possible system configurations this method returns an object containing all the possible 
        /// method builder configurations.
        /// </summary>
        private ErrorsAndResult<IMethodBuilderConfigurations> CreateMethodBuilderConfigurations(
            FullSystemConfigurations systemConfigurations)
        {
            // Collects the errors of every per-instrument step so that one failing instrument does
            // not stop the others from being built.
            var errors = new ErrorBuilder();
            var methodBuilderConfigurations = new Dictionary<InstrumentType, MethodBuilderConfiguration>();
            var errorMessagesPerInstrument = new Dictionary<InstrumentType, string>();

            // Only option-free setups get a method-editor configuration, and SolratoT200 never
            // gets one of its own.
            var supportedConfigurations = systemConfigurations.AvailableConfigurations.Where(SystemConfigurationIsValidForMethodBuidler);

            // Each supported configuration adds its errors first and is then stored, so the errors
            // are recorded even if its result is unusable.
            foreach (var configuration in supportedConfigurations)
            {
                var methodBuilderConfigurationResult = CreateMethodBuilderConfiguration(configuration);
                errors.AddErrors(methodBuilderConfigurationResult);

                var instrumentType = configuration.InstrumentTypeEnum;
                // Keyed by instrument type, so if two configurations share a type, the later one
                // replaces the earlier one.
                methodBuilderConfigurations[instrumentType] = (MethodBuilderConfiguration)methodBuilderConfigurationResult;
            }

            foreach (var errorMessage in errorMessagesPerInstrument.Values)
            {
                errors.AddError(errorMessage, Severity.Error);
                }

            // Returns the collected errors together with the dictionary wrapped as the combined
            // configurations object.
            return errors.Build<IMethodBuilderConfigurations>(
               new Platform20.Common.MethodBuilderModel.Visitor.MethodBuilderConfigurations(methodBuilderConfigurations));
        }
        
        /// <summary>
        /// Rejects null entries, SolratoT200 and any configuration that has at least one option.
        /// </summary>
        private static bool SystemConfigurationIsValidForMethodBuidler(FullSystemConfiguration configuration)
        {
            return configuration != null
                   && configuration.InstrumentTypeEnum != InstrumentType.SolratoT200
                   && !configuration.Options.Any();
        }

        private static ErrorsAndResult<MethodBuilderConfiguration> CreateMethodBuilderConfiguration(FullSystemConfiguration configuration)
        {
            // Looks up the instrument key in the fixed table. A key equal to the UNOPlus
            // descriptor gets Series1Definition, and any key not in the table falls back to
            // PrototypeDefinition.Instance.
            var builder = MethodBuilderDefinitions.TryGetValue(configuration.InstrumentKey, out IMethodBuilderInstrumentDefinition instrumentDefinition)
                ? instrumentDefinition
                : PrototypeDefinition.Instance;

            return builder.TryCreateConfiguration(configuration);
        }


        /// <summary>
        /// Takes all possible instruments and options found in configuration files and returns the list of possible FullSystemConfigurations
        /// </summary>
        private static FullSystemConfigurations CreateAllPossibleConfigurations(
            IEnumerable<InstrumentConfiguration> instruments,
            IEnumerable<OptionConfiguration> options)
        {


            // For each instrument, every compatible option name is matched case-insensitively
            // against the options, taking the first match. Names with no match are dropped, each
            // match gives a single-option configuration, and one option-free configuration is
            // appended. For example, compatible names "X" and "y" against options "x" and "Z" give
            // {x} and {} for two entries.
            return new FullSystemConfigurations(
                instruments.SelectMany(instrument => instrument.CompatibleOptions
                    .Select(compOption => options.FirstOrDefault(option => option.Name.Equals(compOption, StringComparison.OrdinalIgnoreCase))
                    )
                    .Where(option => option != null)
                    .Select(option => FullSystemConfiguration.FromInstrumentAndOptions(instrument, new[] { option }))
                    .Append(FullSystemConfiguration.FromInstrumentAndOptions(instrument, Enumerable.Empty<OptionConfiguration>()))
                )
            );
        }

        /// <summary>
        /// Descriptors all carry empty option arrays. The two Solrato8K entries map to the Series8
        /// definition, and the UNO and other Solrato entries map to the Series1 definition.
        /// </summary>
        private static IReadOnlyDictionary<InstrumentDescriptor, IMethodBuilderInstrumentDefinition> MethodBuilderDefinitions { get; }
            = new Dictionary<InstrumentDescriptor, IMethodBuilderInstrumentDefinition>()
            {
                { new InstrumentDescriptor(instrumentName: "Solrato8K", Array.Empty<string>()), Series8Definition.Instance },
                { new InstrumentDescriptor(instrumentName: "Solrato8K+", Array.Empty<string>()), Series8Definition.Instance },
                { new InstrumentDescriptor(instrumentName: "UNOBase", Array.Empty<string>()), Series1Definition.Instance },
                { new InstrumentDescriptor(instrumentName: "UNOMedium", Array.Empty<string>()), Series1Definition.Instance },
                {new InstrumentDescriptor(instrumentName: "UNOPlus", Array.Empty<string>()), Series1Definition.Instance },
                { new InstrumentDescriptor(instrumentName: "Solrato1K", Array.Empty<string>()), Series1Definition.Instance },
                { new InstrumentDescriptor(instrumentName: "Solrato1K+", Array.Empty<string>()), Series1Definition.Instance },
                { new InstrumentDescriptor(instrumentName: "Solrato1S+", Array.Empty<string>()), Series1Definition.Instance },
            };

        /// <summary>
        /// Splits one computation that returns errors and a result into two separately consumable
        /// stages.
        /// </summary>
        private class ErrorPipelineModule<TInput, TOutput>
        {
            public ErrorPipelineModule(
                IPipelineStage<TInput> input,
                string name,
                Func<TInput, ErrorsAndResult<TOutput>> func)
            {
                // The combined stage has no cache of its own. Result and Errors each get a cache
                // and are named from the combined stage with a suffix.
                var errorsAndResultStage = PipelineCore.UnaryOperation(input, name, func);
                this.Result = PipelineCore.WithCache(PipelineCore.UnaryOperation(errorsAndResultStage, errorsAndResultStage.Name + " => result", r => r.Result));
                this.Errors = PipelineCore.WithCache(PipelineCore.UnaryOperation(errorsAndResultStage, errorsAndResultStage.Name + " => errors", r => r.Errors));
            }

            public IPipelineStage<TOutput> Result { get; }
            public IPipelineStage<IEnumerable<ErrorMessage>> Errors { get; }

        }
        /// <summary>
        /// Factory method so the generic type arguments are inferred from the delegate instead of
        /// being written out.
        /// </summary>
        private static ErrorPipelineModule<TInput, TOutput> CreateErrorModule<TInput, TOutput>(
               IPipelineStage<TInput> input,
               string name,
               Func<TInput, ErrorsAndResult<TOutput>> func) => new ErrorPipelineModule<TInput, TOutput>(input, name, func);

    }
}
