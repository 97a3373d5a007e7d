/*
 * Dispatches volume calculations to per-command-type calculators held in a dictionary keyed by the
 * command's runtime type. Calculators are registered through the constructor or Add. The
 * non-generic GetVolume and GetS1Volume wrap the command, cycle data and row into typed parameters
 * before the lookup.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators {
    public sealed class ComposedVolumeCalculator : ICommandVolumeCalculator<BaseCommand>, IInjectVolumeCalculator {
        private Dictionary<Type, ICommandVolumeCalculator<BaseCommand>> Calculators { get; }

        public ComposedVolumeCalculator() :
            this(new Dictionary<Type, ICommandVolumeCalculator<BaseCommand>>()) { }

        /// <summary>
        /// Copies the given entries, so later changes to the caller's dictionary have no effect; a
        /// null argument throws ArgumentNullException.
        /// </summary>
        public ComposedVolumeCalculator(IReadOnlyDictionary<Type, ICommandVolumeCalculator<BaseCommand>> calculators) =>
            Calculators = calculators?.ToDictionary(a => a.Key, a => a.Value) ?? throw new ArgumentNullException(nameof(calculators));

        /// <summary>
        /// Keys by typeof(T) and wraps the typed calculator so it can be stored as a BaseCommand
        /// calculator; registering the same type twice throws ArgumentException from
        /// Dictionary.Add.
        /// </summary>
        public void Add<T>(ICommandVolumeCalculator<T> calculator) where T : BaseCommand =>
            Calculators.Add(typeof(T), new VolumeCalculatorAdapter<T>(calculator));

        public double GetS1Volume(BaseCommand command, CommandVolumeCalculationParameters parameters) =>
            S1Volume(new(command, parameters.CycleData, parameters.PositionRow));

        public double GetVolume(BaseCommand command, CommandVolumeCalculationParameters parameters) =>
            UsedVolume(new(command, parameters.CycleData, parameters.PositionRow));

        /// <summary>
        /// Lookup uses the exact runtime type, so a derived command type needs its own entry; an
        /// unregistered type throws KeyNotFoundException.
        /// </summary>
        public double InjectExtraVolume(CommandVolumeCalculationParameters<BaseCommand> args) =>
            Calculators[args.Command.GetType()].InjectExtraVolume(args);

        public double S1Volume(CommandVolumeCalculationParameters<BaseCommand> args) =>
            Calculators[args.Command.GetType()].S1Volume(args);

        public double UsedVolume(CommandVolumeCalculationParameters<BaseCommand> args) =>
            Calculators[args.Command.GetType()].UsedVolume(args);
    }
}
